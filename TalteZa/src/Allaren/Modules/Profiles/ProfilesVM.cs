/*
 * Lists profiles and signs in to the chosen one. Refresh reads id and display_name from tb_profile
 * into ProfileItemVM rows. Selected follows the grid's focused row, and both Enter() and the
 * controller's commands read it. When enableAutoSignIn is set, the first auto sign-in profile is
 * entered at once, and editing stays off unless no such profile exists or the later login fails.
 * Enter(int) shows a password dialog for protected profiles; other profiles open the login window,
 * and both of its callbacks return to the startup page.
 */
using Allaren.UI.ViewModels;
using System;
using System.Collections.Generic;
using ELMEVEX;
using ELMEVEX.Sql;
using ELMEVEX.Data.DB;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Data;
using TalteZa;
using Allaren.UI;
using TalteZa.Modules.Profiles.ViewModels;

namespace Allaren.Modules.Profiles
{
    [UIController(typeof(ProfilesController))]
    [UIWindowLayout(Height = 500, MinHeight = 500)]
    public class ProfilesVM : VendoBaseVM
    {
        internal bool CanEditProfiles
        {
            get => _canEditProfiles;
            set => SetValue(nameof(CanEditProfiles), ref _canEditProfiles, value);
        }
        bool _canEditProfiles;

        [UIImage(200, 200)]
        [UILayout(0, HorizontalOptions = FenraNix.UI.UILayoutAlignmentOption.Center)]
        public object Icon
        {
            get => AppIcons.LogoWithText;
        }

        [UIBrowsable(false)]
        public ProfilesVM.ProfileItemVM Selected { get; set; }

        [UILayout(1)]
        [UIList(ViewType = UIListViewType.Grid,
            SelectMode = FenraNix.UI.Annotations.UIListSelectMode.SelectRow,
            EnterCommand = nameof(Enter),
            AddCommand = nameof(ProfilesController.Add),
            DeleteCommand = nameof(ProfilesController.Delete),
            FocusedRowProperty = nameof(Selected))]
        public IList<ProfilesVM.ProfileItemVM> Items => GetOrCreateChildCollection(ref _items);
        ELMEVEX.ComponentModel.TreeRelationObject.ChildCollection<ProfilesVM.ProfileItemVM> _items;
        /// <summary>
        /// Always returns the same value as CanEditProfiles.
        /// </summary>
        public bool ItemsCanRead => CanEditProfiles;

        public ProfilesVM(bool enableAutoSignIn = false)
        {
            // Cases: enableAutoSignIn false allows editing at once; true with an auto sign-in
            // profile leaves editing off; true with none turns editing on further down.
            if (!enableAutoSignIn)
            { CanEditProfiles = true; }

            // The list is filled before any auto sign-in, so rows exist whether or not a sign-in
            // starts.
            Refresh();
            if (enableAutoSignIn)
            {
                var autoSignIn = CentralUnitOfWork.ProfileRepository.GetFirstAutoSignIn();
                if (autoSignIn != null)
                { Enter((int)autoSignIn.Id); }
                else
                {
                    CanEditProfiles = true;
                }
            }
        }

        public void Refresh()
        {
            // Each call clears the list and rebuilds it from the database, so every row is a new
            // ProfileItemVM instance.
            Items.Clear();
            var q = new SqlQuerySelect();
            var table = q.From.Add("tb_profile");
            // The column aliases are the ProfileItemVM property names, and the loop below reads
            // row values back under those same names.
            q.Select.Add(table, "id", nameof(ProfileItemVM.ID));
            q.Select.Add(table, "display_name", nameof(ProfileItemVM.DisplayName));
            // The link is disposed by the using block once every row has been read.
            using (var link = CentralDbManager.CreateLink())
            {
                foreach (var row in link.Execute(q))
                {
                    Items.Add(new ProfileItemVM(row.GetValue<int>(nameof(ProfileItemVM.ID)), row.GetValue<string>(nameof(ProfileItemVM.DisplayName))));
                }
            }
        }

        public void CallRefreshUI()
        {
            this.CallPropertyChanged(null);
        }

        public override string ToString()
        {
            return "";
        }

        internal void Enter()
        {
            var profileVm = Selected;
            // Does nothing when no row is focused.
            if (profileVm == null)
                return;
            Enter(profileVm.ID);
        }

        internal void Enter(int selectedId)
        {
            var profile = CentralUnitOfWork.ProfileRepository.Get(selectedId);
            // Protected profiles get a ProfilePasswordVM dialog instead of going straight to the
            // login window.
            if (profile.IsProtected)
            {
                VendoUIManager.ShowDialog(new ProfilePasswordVM(profile));
            }
            else
            {
                ProfileManager.Instance.ShowLoginWindow(profile, () =>
                {
                    VendoAppPlatform.Current.NavigateToStartupPage();
                }, (e) =>
                {
                    VendoAppPlatform.Current.NavigateToStartupPage();
                    CanEditProfiles = true;
                    TalteZa.AppContext.Chat?.StopService();
                });
            }
        }
        /// <summary>
        /// One immutable list row: ID is used for lookups and is hidden from the UI, and
        /// DisplayName is the visible column.
        /// </summary>
        public class ProfileItemVM : VendoBaseVM
        {
            [UIBrowsable(false)]
            public int ID { get; }
            [UIListColumn]
            [UILayout(0, HorizontalOptions = FenraNix.UI.UILayoutAlignmentOption.Center)]
            public string DisplayName { get; }

            public ProfileItemVM(int id, string displayName)
            {
                ID = id;
                DisplayName = displayName;
            }
        }
    }
}
