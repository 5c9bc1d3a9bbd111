namespace TalteZa.Entities
{
    public static class LogicEntityExtensions
    {
        /// <summary>Whether the record has been saved (it has an ID, temporary or the server's).</summary>
        public static bool IsCreated(this ILogicEntity entity)
        {
            return entity.Id != null;
        }
    }
}
