using System;

namespace TalteZa.Modules.States
{
    /// <summary>
    /// Definicja wyświetlanego widoku.
    /// </summary>
    public class ViewProcedureDefinition
    {
        /// <summary>
        /// Adres widoku.
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// Nazwa widoku.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Obraz widoku.
        /// </summary>
        public object Image { get; }

        /// <summary>
        /// Guid widoku.
        /// </summary>
        public Guid Guid { get; }

        /// <summary>
        /// Ścieżka menu lub Guid widoku.
        /// </summary>
        public string MenuUriOrGuid { get; }

        /// <summary>
        /// Tworzy definicję wyświetlanego widoku na podstawie podanych parametrów.
        /// </summary>
        /// <param name="address">Adres widoku.</param>
        /// <param name="name">Nazwa widoku.</param>
        /// <param name="iconName">Nazwa ikony widoku.</param>
        /// <param name="menuUriOrGuid">Ścieżka menu lub Guid widoku.</param>
        public ViewProcedureDefinition(string address, string name = null, string iconName = null, string menuUriOrGuid = null)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNullOrEmpty(address, nameof(address));

            this.Address = address;
            this.Name = name;
            this.Image = AppIcons.IconProvider.GetImage(iconName);
            this.Guid = Guid.NewGuid();
            this.MenuUriOrGuid = menuUriOrGuid;
        }
    }
}
