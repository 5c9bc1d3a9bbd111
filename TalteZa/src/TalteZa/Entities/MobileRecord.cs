/*
 * Maps rows of main.tb_mobile_record, keyed by record id together with record data type, and gives
 * queries a MobileRecordTable for its columns. Flag bit 0 marks synchronization as blocked, and a
 * non-empty RecordIdentifier marks a request as registered.
 */
using System;
using ELMEVEX;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Allaren.API.DTO.Att;
using TalteZa.Data;

namespace TalteZa.Entities
{
	[Table("tb_mobile_record", Schema = "main")]
	public class MobileRecord
	{
		[Key]
		[Column("record_id")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int RecordId { get; set; }

		[Key]
		[Column("record_data_type")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int RecordDataType { get; set; }

		[Column("flag")]
		public int Flag { get; set; }

		[Column("modified")]
		public DateTime? Modified { get; set; }

		[Column("status")]
		public int? Status { get; set; }

		[Column("information")]
		public string Information { get; set; }

		[Column("record_identifier")]
		public string RecordIdentifier { get; set; }

		/// <summary>
		/// Null and empty both count as not registered.
		/// </summary>
		public bool IsRequestRegistered => !string.IsNullOrEmpty(RecordIdentifier);

		public bool IsSynchronizationBlocked
		{
			get => GetIsSynchronizationBlocked(Flag);
			set { Flag = SetIsSynchronizationBlocked(Flag, value); }
		}

		public static bool GetIsSynchronizationBlocked(int flag) => flag.FlagGetBit(0);

		public static int SetIsSynchronizationBlocked(int flag, bool value) => flag.FlagSetBit(0, value);
	}

	public class MobileRecordTable : AllarenTable
	{
		public SqlColumn RecordId => Column("record_id");

		public SqlColumn RecordDataType => Column("record_data_type");

		public SqlColumn Flag => Column("flag");

		public SqlColumn Modified => Column("modified");

		public SqlColumn Status => Column("status");

		public SqlColumn Information => Column("information");

		public SqlColumn RecordIdentifier => Column("record_identifier");

		public MobileRecordTable() : base("tb_mobile_record")
		{
		}

		/// <summary>
		/// The key spans two columns, so there is no single id column to report; any caller asking
		/// this table for one gets NotSupportedException.
		/// </summary>
		public override string GetIdColumnName() => throw new NotSupportedException();
	}
}
