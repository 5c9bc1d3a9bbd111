/*
 * Drives a screen whose layout and actions come from the server. The constructor posts a first
 * navigation for the address and context. Every later action, scan, back press and timed refresh
 * goes through Navigate, which calls the remote view API; on failure it puts an error model with a
 * retry action in place and returns null. RefreshView either updates values in place when the
 * view's hash matches the current model, or builds a new ViewProcedureUI, and then shows any
 * messages. The framework reads m_uiModel through CreateViewModel and GetUICommandManager, and
 * code-listener registration follows whichever model is current and whether this controller is the
 * active view.
 */
using System;
using System.Linq;
using Zalledor.Common;
using Zalledor.UI;
using LiczbyNaSlowaNET;
using Plugin.SimpleAudioPlayer;
using Vendo.API.DTO;
using Vendo.API.DTO.Interfejsy;
using Allaren.Data;
using Allaren.Data.Integration;
using Allaren.Framework;
using Allaren.Logic;
using TalteZa.Device;
using TalteZa.Models;
using TalteZa.Modules.ViewProcedures;
using Vendo.Print;
using Allaren.Data.DataHelpers;
using ELMEVEX;
using Allaren.UI.ViewProcedure;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;
using static ELMEVEX.Utils.DataHelper;
using static Allaren.UI.AllarenUIManager;
using Vendo.Styles;

namespace Allaren.UI.ViewModels
{
    [UIController]
    public class ViewProcedureVM : TreeRelationModel, IUICustomModelViewProvider, ICustomUICommandManagerProvider, IControllerWithSystemBackCommandSupport
    {
        /// <summary>
        /// Last view that had elements and no refresh timer. A timed refresh whose result carries
        /// messages redraws this view first.
        /// </summary>
        private WidokDTO m_lastCorrectView;

        /// <summary>
        /// Current UI model, null until the first navigation either yields elements or fails. When
        /// the view's hash changes it is replaced rather than changed, and the old model is
        /// unregistered from the code listener first.
        /// </summary>
        private ViewProcedureUI m_uiModel;

        /// <summary>
        /// Title returned by ToString. It stays null until a view arrives, then falls back to
        /// "Kolektor" when the view's title is null or empty.
        /// </summary>
        private string m_title;

        /// <summary>
        /// Focused member, bound both ways through FocusedMember in CreateViewModel and passed into
        /// every action query.
        /// </summary>
        [UIBrowsable(false)]
        public string ActiveMember { get; set; }
        public ViewProcedureVM(string address, KluczWartoscDTO[] context = null)
        {
            // Posted with a short delay, so the first network call runs after the constructor has
            // returned, not inside it.
            UIManager.Post(this, 1, () =>
            {
                var query = ViewProcedureDataHelper.GetQuery(address, context);
                RefreshView(Navigate(query));

            });

            // Removing before adding keeps at most one subscription of this handler.
            TalteZa.VendoAppPlatform.Current.ActiveViewChanged -= ActiveViewChanged;
            TalteZa.VendoAppPlatform.Current.ActiveViewChanged += ActiveViewChanged;

            VendoDependencyManager.Get<ICodeListenerService>()?.Start();
        }

        ~ViewProcedureVM()
        {
            TalteZa.VendoAppPlatform.Current.ActiveViewChanged -= ActiveViewChanged;
        }

        /// <summary>
        /// When this controller becomes active it starts the listener and registers its model;
        /// otherwise it stops the listener and unregisters the model.
        /// </summary>
        private void ActiveViewChanged(object sender, EventArgs e)
        {
            if (TalteZa.VendoAppPlatform.Current.ActiveViewModel == this)
            {
                VendoDependencyManager.Get<ICodeListenerService>()?.Start();
                m_uiModel?.RegisterToCodeListenerService();
            }
            else
            {
                VendoDependencyManager.Get<ICodeListenerService>()?.Stop();
                m_uiModel?.UnregisterFromCodeListenerService();
            }

            // Once another instance of this type is active, this instance detaches from the event,
            // so later activation changes no longer reach this handler.
            if (TalteZa.VendoAppPlatform.Current.ActiveViewModel?.GetType() == typeof(ViewProcedureVM) && 
                TalteZa.VendoAppPlatform.Current.ActiveViewModel != this)
            {
                //memory leak fix
                TalteZa.VendoAppPlatform.Current.ActiveViewChanged -= ActiveViewChanged;
            }
        }

        private WidokDTO Navigate(WidokZapytanieDTO query)
        {
            try
            {
                using (new Allaren.API.AllarenApiTimeoutContext(60000))
                {
                    return ProfileManager.Instance.Api.VendoUserContext.InterfejsyWidoki.Nawiguj(query);
                }
            }
            catch (Exception e)
            {
                // Failure path: the old model stops listening for codes before an error model
                // holding the exception message replaces it.
                m_uiModel?.UnregisterFromCodeListenerService();

                // Retry runs the same query again and posts the result to RefreshView. If it fails
                // again, Navigate installs a new error model and RefreshView receives null.
                m_uiModel = new ViewProcedureUI(e.Message, () => { var view = Navigate(query); UIManager.Post(this, () => RefreshView(view)); });

                return null;
            }
        }

        private void RefreshView(WidokDTO view)
        {
            if (view == null) // the navigation failed: Navigate put its error view in place
            {
                CallPropertyChanged(null);
                return;
            }

            // FirstNotNullOrEmpty gives "Kolektor" when Tytul is null or empty.
            m_title = FirstNotNullOrEmpty(view.Tytul, "Kolektor");

            // The hash decides whether the existing model can be reused or must be rebuilt.
            var hashCode = ViewProcedureDataHelper.GetViewHashCode(view);

            ViewProcedureUIHelper.SwitchTheme(view.MotywKolor);

            var messagesList = view.Komunikaty;
            var elements = view.Elementy;

            // Same hash: only values are refreshed, and the model keeps its listener registration.
            // On devices that scan, the next scan is awaited again and becomes an action query
            // carrying the focused member.
            if (m_uiModel?.ViewHashCode == hashCode)
            {
                m_uiModel.Data.RefreshValues(elements);

                CallPropertyChanged("");

                if(ViewProcedureUI.ManufacturerSupportsDeviceScanning())
                {
                    m_uiModel.WaitForDeviceScanning(x => ShowActionLoading(this, () => Navigate(m_uiModel.Data.GetActionQuery(x, ActiveMember)), RefreshView));
                }
            }
            else if (elements != null && elements.Length > 0)
            {
                // A new hash with at least one element rebuilds the model. A new hash with no
                // elements keeps the previous model.
                m_uiModel?.UnregisterFromCodeListenerService();

                m_uiModel = new ViewProcedureUI(hashCode, view, x =>
                    ShowActionLoading(this, () => Navigate(x), RefreshView), () => ActiveMember);

                m_uiModel.RegisterToCodeListenerService();

                CallPropertyChanged(null);
            }

            // After messages appear, a scanner-enabled model on a view with no elements waits for
            // a device scan again.
            if (messagesList?.Length > 0)
            {
                VIewProcedureMessageHelper.Show(messagesList, view.Tytul);

                if (m_uiModel != null)
                {
                    if (m_uiModel.Data.IsScannerSupported)
                    {
                        if ((elements == null || !elements.Any()) && ViewProcedureUI.ManufacturerSupportsDeviceScanning())
                        {
                            m_uiModel.WaitForDeviceScanning(x => ShowActionLoading(this, () => Navigate(m_uiModel.Data.GetActionQuery(x, ActiveMember)), RefreshView));
                        }
                    }
                }
            }

            // The refresh time is in seconds; 2.5 becomes a 2500 ms delay. oldModel is captured,
            // so the refresh is skipped if the model was replaced in the meantime.
            if (view.CzasOdswiezeniaSekundy > 0.0f)
            {
                var oldModel = m_uiModel;
                UIManager.Post(this, (int)(view.CzasOdswiezeniaSekundy.Value * 1000.0f), () =>
                    {
                        if (oldModel == m_uiModel)
                        {                           
                            // A null action code builds a plain refresh query for the current
                            // model.
                            var view2 = Navigate(oldModel.Data.GetActionQuery(null, ActiveMember));

                            if (view2 == null)
                            {
                                CallPropertyChanged(null);
                                return;
                            }

                            // A refresh that carries messages first redraws the last view with
                            // elements, which may be null, and then applies view2.
                            if (view2.Komunikaty?.Length > 0)
                            {
                                RefreshView(m_lastCorrectView);
                            }

                            RefreshView(view2);
                        }
                    });
            }
            else if (elements?.Length > 0)
            {
                // Only views with elements and no refresh timer are remembered.
                m_lastCorrectView = view;
            }
        }

        UISectionModel IUICustomModelViewProvider.CreateViewModel()
        {
            // Before any model exists the framework gets an empty grid.
            if (m_uiModel == null)
            {
                return new UISectionModel
                {
                    View = new UIGridLayoutModel()
                };
            }

            return new UISectionModel
            {
                View = m_uiModel.VisualModel,
                Commands = m_uiModel.Commands.Cast<UIElementCommandBase>().ToList(),
                StartupActiveMember = m_uiModel.StartupActiveMember,
                FocusedMember = CustomPropertyBuilder.Create<ViewProcedureVM, string>("ActiveMemberFocused", c => c.ActiveMember, (c, n) => c.ActiveMember = n)
            };
        }

        IUICommandManager ICustomUICommandManagerProvider.GetUICommandManager(Type modelType)
        {
            // Creates a new manager on each call, holding the current model's commands; it stays
            // empty when there is no model.
            var commandManager = new UICommandManager();

            if (m_uiModel != null)
            {
                foreach (var command in m_uiModel.Commands)
                {
                    commandManager.RegisterCommand(command.Command);
                }
            }

            return commandManager;
        }

        public bool OnBackButton()
        {
            if (m_uiModel?.CanGoBack == true)
            {
                ShowActionLoading(this, () => Navigate(m_uiModel.Data.GetActionQuery("view://cancel", ActiveMember)), RefreshView);
            }
            return true;
        }

        public override string ToString()
        {
            return m_title;
        }
    }
}
