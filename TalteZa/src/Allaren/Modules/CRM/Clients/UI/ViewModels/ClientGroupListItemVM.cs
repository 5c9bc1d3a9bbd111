/*
 * Wraps a client group as a list row that shows the group's name and its full slash-separated
 * path. The path is built from an ancestor array passed in root first, and GetModel hands the
 * wrapped entity back unchanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.Core;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CRM.Clients.Data.Entities;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Clients.UI.ViewModels
{
    public class ClientGroupListItemVM : DisplayVM, IEntityContainer<ClientGroup>
    {
        private ClientGroup Model { get; }
        private ClientGroup[] Parents { get; }

        public int Id => Model.Id;

        [UIListColumn(0)]
        [UILayout(0)]
        [System.ComponentModel.DisplayName("Grupa I")]
        public override string Display => base.Display;

        [UIListColumn(1)]
        [UILayout(1)]
        [System.ComponentModel.DisplayName("Ścieżka")]
        public string Path => string.Join('/', (Parents ?? Array.Empty<ClientGroup>()).Select(x => x.Name).Append(Model.Name).ToArray());

        /// <summary>
        /// model.Id and model.Name are read in the base call, so the model must not be null.
        /// </summary>
        public ClientGroupListItemVM(ClientGroup model, ClientGroup[] parents) : base(model.Id, model.Name)
        {
            this.Model = model;
            this.Parents = parents;
        }

        public Task<ClientGroup> GetModel()
        {
            return Task.FromResult(Model);
        }
    }
}
