namespace TalteZa.Entities
{
    public static class LogicEntityExtensions
    {
        /// <summary>Whether the record has been saved (it has an ID, temporary or the server's).</summary>
        public static bool IsCreated(this ILogicEntity entity)
        {
            return entity.Id != null;
        }

        /// <summary>Whether the record is on the server: it has the server's ID (records added offline have negative temporary IDs).</summary>
        public static bool IsInVendo(this ILogicEntity entity)
        {
            return entity.Id > 0;
        }

        public static bool IsInAllaren(this ILogicEntity entity)
        {
            return IsInVendo(entity);
        }
    }
}
