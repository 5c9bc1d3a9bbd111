using ELMEVEX.Data.DB.Entity.Schema;
using ELMEVEX.Sql;
using TalteZa.Data;

namespace TalteZa.Entities
{
	/// <summary>
	/// Definicja tabeli Event
	/// </summary>
	public class EventTable : VendoTable
	{
        /// <summary>
        /// Nazwa tabeli w bazie danych
        /// </summary>
		public EventTable() : base("tb_event")
		{
		}

        /// <summary>
        /// Nazwa kolumny klucza
        /// </summary>
		public override string GetIdColumnName()
		{
			return "id";
		}

        /// <summary>
        /// Definicja kolumny Id
        /// </summary>
        public SqlColumn Id { get {return Column("id");} }
        /// <summary>
        /// Definicja kolumny Flag
        /// </summary>
        public SqlColumn Flag { get {return Column("flag");} }
        /// <summary>
        /// Definicja kolumny CaseId
        /// </summary>
        public SqlColumn CaseId { get {return Column("case_id");} }
        /// <summary>
        /// Definicja kolumny RealizationState
        /// </summary>
        public SqlColumn RealizationState { get {return Column("realization_state");} }
        /// <summary>
        /// Definicja kolumny Start
        /// </summary>
        public SqlColumn Start { get {return Column("start");} }
        /// <summary>
        /// Definicja kolumny Finish
        /// </summary>
        public SqlColumn Finish { get {return Column("finish");} }
        /// <summary>
        /// Definicja kolumny Deadline
        /// </summary>
        public SqlColumn Deadline { get {return Column("deadline");} }
        /// <summary>
        /// Definicja kolumny Topic
        /// </summary>
        public SqlColumn Topic { get {return Column("topic");} }
        /// <summary>
        /// Definicja kolumny Description
        /// </summary>
        public SqlColumn Description { get {return Column("description");} }
        /// <summary>
        /// Definicja kolumny Place
        /// </summary>
        public SqlColumn Place { get {return Column("place");} }
        /// <summary>
        /// Definicja kolumny ClientId
        /// </summary>
        public SqlColumn ClientId { get {return Column("client_id");} }
        /// <summary>
        /// Definicja kolumny ClientPersonId
        /// </summary>
        public SqlColumn ClientPersonId { get {return Column("client_person_id");} }
        /// <summary>
        /// Definicja kolumny OrderId
        /// </summary>
        public SqlColumn OrderId { get {return Column("order_id");} }
        /// <summary>
        /// Definicja kolumny KindId
        /// </summary>
        public SqlColumn KindId { get {return Column("kind_id");} }
        /// <summary>
        /// Definicja kolumny CreatorId
        /// </summary>
        public SqlColumn CreatorId { get {return Column("creator_id");} }
        /// <summary>
        /// Definicja kolumny OwnerEmployeeId
        /// </summary>
        public SqlColumn OwnerEmployeeId { get {return Column("owner_employee_id");} }
        /// <summary>
        /// Definicja kolumny OwnerDepartmentId
        /// </summary>
        public SqlColumn OwnerDepartmentId { get {return Column("owner_department_id");} }
        /// <summary>
        /// Definicja kolumny OwnerRoleId
        /// </summary>
        public SqlColumn OwnerRoleId { get {return Column("owner_role_id");} }
        /// <summary>
        /// Definicja kolumny Priority
        /// </summary>
        public SqlColumn Priority { get {return Column("priority");} }
        /// <summary>
        /// Definicja kolumny Number
        /// </summary>
        public SqlColumn Number { get {return Column("number");} }
        /// <summary>
        /// Definicja kolumny MailId
        /// </summary>
        public SqlColumn MailId { get {return Column("mail_id");} }

		/// <summary>
		/// Wyrażenie określające czy rekord jest oznaczony jako dynamiczne 
		/// </summary>
		public SqlExpression IsDynamic { get { return SqlExpression.IsBitOn(Flag, 0);} }
		}
}
