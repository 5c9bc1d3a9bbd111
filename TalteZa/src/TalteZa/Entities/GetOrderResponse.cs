/*
 * Maps rows of the main.tb_order table onto the Order entity, and gives OrderTable matching
 * SqlColumn references for building queries. Order stores the order type and the service order
 * type as raw ints and adds enum properties that cast in both directions, so the typed and raw
 * views share one value. Only the first eight properties carry Column attributes; the rest,
 * including RealizationState, have no column mapping in this class. CanWrite combines a permission
 * check keyed on the raw type with a test of the realization state.
 */
using System;
using System.Collections.Generic;
using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using Vendo.API.DTO.Pracownicy.Uprawnienia;
using TalteZa.Entities.Core;
using DataAPITypes = Allaren.API.DTO;

namespace TalteZa.Entities
{
    [Table("tb_order", Schema = "main")]
    public class Order : LogicEntity, ILogicEntityWithUserFields
    {
        /// <summary>
        /// The key is nullable and marked as not generated by the database, so the id has to be
        /// assigned before the row is written.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None), Key, Column("id")]
        public int? Id { get; set; }

        [Column("flag")]
        public int Flag { get; set; }

        [Column("type")]
        public int Type { get; set; }

        [Column("client_id")]
        public int? ClientId { get; set; }

        [Column("supervisor_id")]
        public int? SupervisorId { get; set; }

        [Column("project_name")]
        public string ProjectName { get; set; }

        [Column("order_number")]
        public string OrderNumber { get; set; }

        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// Unlike Description, this carries no Column attribute and so is not mapped to a tb_order
        /// column here.
        /// </summary>
        public string FinalDescription { get; set; }

        [Column("start_date")]
        public DateTime? StartDate { get; set; }

        [Column("end_date")]
        public DateTime? EndDate { get; set; }

        public DateTime? CreationDate { get; set; }

        public DateTime? ClosingDate { get; set; }

        public int? ObjectId { get; set; }

        public string StatusName { get; set; }
        /// <summary>
        /// Overrides the status id declared on LogicEntity, so base-class code reading StatusId
        /// sees this value.
        /// </summary>
        public override int? StatusId { get; set; }

        public int? ResponsibleId { get; set; }

        public string Place { get; set; }

        public string Contact { get; set; }

        public int? ModelId { get; set; }

        public int? ServiceOrderType { get; set; }

        public int? OrderKindId { get; set; }

        public string Series { get; set; }

        public string Subject { get; set; }

        public decimal? WorkedRealizationInMinutes { get; set; }

        public decimal? PlannedRealizationInMinutes { get; set; }

        #region Logic

        /// <summary>
        /// Casts Type to the enum and back; a stored int with no named EOrderType member still
        /// casts without error and ToString then throws for it.
        /// </summary>
        public EOrderType EType
        {
            get { return (EOrderType)Type; }
            set { Type = (int)value; }
        }

        /// <summary>
        /// A null ServiceOrderType gives null here, and assigning null writes null back rather than
        /// a default value.
        /// </summary>
        public EServiceOrderType? EServiceOrderType
        {
            get { return (EServiceOrderType?)ServiceOrderType; }
            set { ServiceOrderType = (int?)value; }
        }

        /// <summary>
        /// Not backed by a column; CanWrite reads it to block edits of finished orders.
        /// </summary>
        public OrderRealizationState? RealizationState { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Values of user-defined fields attached to this order; the property has no column mapping
        /// of its own.
        /// </summary>
        public IList<UserFieldValue> UserFields { get; set; }
        #endregion

        #region Functions

        /// <summary>
        /// If IsInVendo is true the order number is returned as is, even when it is null. Otherwise
        /// the Polish label for the type is returned, e.g. a Service order gives "Zlecenie
        /// serwisowe", and any type outside the four cases throws a plain Exception.
        /// </summary>
        public override string ToString()
        {
            if (this.IsInVendo()) return OrderNumber;
            switch (EType)
            {
                case EOrderType.Process: return "Proces";
                case EOrderType.Project: return "Projekt";
                case EOrderType.Service: return "Zlecenie serwisowe";
                case EOrderType.Production: return "Zlecenie produkcyjne";
            }
            throw new Exception();
        }

        /// <summary>
        /// Reports the record data type as Zlecenie for every order.
        /// </summary>
        public override DataAPITypes.TypDanychRekordu GetDataType()
        {
            return DataAPITypes.TypDanychRekordu.Zlecenie;
        }

        /// <summary>
        /// The kind reported to base-class logic is the raw order type code itself.
        /// </summary>
        public override int? GetKind()
        {
            return Type;
        }

        /// <summary>
        /// Needs edit permission for this order's Type and a state that is neither Executed nor
        /// Cancelled. The &amp;&amp; short-circuits, so the state is only checked once the
        /// permission check passes.
        /// </summary>
        public static bool CanWrite(Order order)
        {
            return Data.VendoPermissionManager.HasPermission(UprawnienieTyp.ZlecenieEdycja, order.Type)
                && !order.RealizationState.In(OrderRealizationState.Executed, OrderRealizationState.Cancelled);
        }
        #endregion
    }

    /// <summary>
    /// The column names here must match the Column attributes on Order; each property builds its
    /// SqlColumn from the literal name on every access.
    /// </summary>
    public class OrderTable : SqlTable
    {
        public SqlColumn Id
        {
            get
            {
                return this.Column("id");
            }
        }

        public SqlColumn Flag
        {
            get
            {
                return this.Column("flag");
            }
        }

        public SqlColumn Type
        {
            get
            {
                return this.Column("type");
            }
        }

        public SqlColumn ClientId
        {
            get
            {
                return this.Column("client_id");
            }
        }

        public SqlColumn SupervisorId
        {
            get
            {
                return this.Column("supervisor_id");
            }
        }
        public SqlColumn ProjectName
        {
            get
            {
                return this.Column("project_name");
            }
        }

        public SqlColumn OrderNumber
        {
            get
            {
                return this.Column("order_number");
            }
        }

        public SqlColumn Description
        {
            get
            {
                return this.Column("description");
            }
        }

        public SqlColumn StartDate
        {
            get
            {
                return this.Column("start_date");
            }
        }

        public SqlColumn EndDate
        {
            get
            {
                return this.Column("end_date");
            }
        }

        /// <summary>
        /// Uses the same table name as the Table attribute on Order.
        /// </summary>
        public OrderTable() : base("tb_order")
        {
        }

    }
}
