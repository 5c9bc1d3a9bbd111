using System;
using ELMEVEX;
using TalteZa.Entities.Core;
using ELMEVEX.Data.DB.Entity.Schema;
using Vendo.API.DTO;

namespace TalteZa.Entities
{
    /// <summary>
    /// E-mail
    /// </summary>
    [Table("tb_email_address", Schema = "main")]
    public class EmailAddress : LogicEntity, ILogicEntity
    {
    #region Properties

		/// <summary>
		/// Id
		/// </summary>
		[Column("id")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int? Id { get; set; }

		/// <summary>
		/// Flagi
		/// </summary>
		[Column("flag")]
		public int Flag { get; set; }

		public bool? AllowSendCommercialInformation
		{
			get { return GetAllowSendCommercialInformation(Flag); }
			set
			{
				if (value != null)
					Flag = SetAllowSendCommercialInformation(Flag, value.Value);
				else
					Flag = SetAllowSendCommercialInformation(Flag, false);
			}
		}

		public bool? AllowSendMessagesAndNewsletters
		{
			get { return GetAllowSendMessagesAndNewsletters(Flag); }
			set
			{
				if (value != null)
					Flag = SetAllowSendMessagesAndNewsletters(Flag, value.Value);
				else
					Flag = SetAllowSendMessagesAndNewsletters(Flag, false);
			}
		}

		/// <summary>
		/// Rodzaj podmiotu
		/// </summary>
		[Column("connected_object_data_type")]
		public int ConnectedObjectDataType { get; set; }

		public TypDanychRekordu EConnectedObjectType
		{
			get { return (TypDanychRekordu)ConnectedObjectDataType; }
			set { ConnectedObjectDataType = (int)value; }
		}

		/// <summary>
		/// Id podmiotu
		/// </summary>
		[Column("connected_object_id")]
		public int ConnectedObjectID { get; set; }

		/// <summary>
		/// Adres
		/// </summary>
		[Column("address")]
		public string Address { get; set; }

		/// <summary>
		/// Uwagi
		/// </summary>
		[Column("notes")]
		public string Notes { get; set; }

    #endregion
        
    #region Methods
		/// <summary>
		/// Zwraca rodzaj tabeli danych
		/// </summary>
		public override TypDanychRekordu GetDataType()
		{
			return TypDanychRekordu.EAdres;
		}

		/// <summary>
		/// Pobiera wartość flagi opisującej flagę AllowSendCommercialInformation
		/// </summary>
		/// <param name="flag">Bieżąca wartość flag</param>
		/// <returns></returns>
		public static bool GetAllowSendCommercialInformation(int flag)
		{
			return flag.FlagGetBit(0);
		}

		/// <summary>
		/// Ustawia wartość flagi opisującej flagę AllowSendCommercialInformation
		/// </summary>
		/// <param name="flag">Bieżąca wartość flag</param>
		/// <param name="value">Nowa wartość flagi</param>
		/// <returns>Zmieniona wartość bitu flagi</returns>
		public static int SetAllowSendCommercialInformation(int flag, bool value)
		{
			return flag.FlagSetBit(0, value);
		}

		/// <summary>
		/// Pobiera wartość flagi opisującej flagę AllowSendMessagesAndNewsletters
		/// </summary>
		/// <param name="flag">Bieżąca wartość flag</param>
		/// <returns></returns>
		public static bool GetAllowSendMessagesAndNewsletters(int flag)
		{
			return flag.FlagGetBit(1);
		}

		/// <summary>
		/// Ustawia wartość flagi opisującej flagę AllowSendMessagesAndNewsletters
		/// </summary>
		/// <param name="flag">Bieżąca wartość flag</param>
		/// <param name="value">Nowa wartość flagi</param>
		/// <returns>Zmieniona wartość bitu flagi</returns>
		public static int SetAllowSendMessagesAndNewsletters(int flag, bool value)
		{
			return flag.FlagSetBit(1, value);
		}

		/// <summary>
		/// Zwraca tekstową reprezentację obiektu
		/// </summary>
		public override string ToString()
		{
			return Address ?? String.Empty;
		}

    #endregion
    }
}
