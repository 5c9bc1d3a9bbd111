/*
 * Batches menu changes: while BeginEdit calls outnumber EndEdit calls, setting Source only marks
 * it changed. The final EndEdit then rebuilds the menu once.
 */
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.XamForms.Controls.Menus
{
    /// <summary>
    /// The context menu of a control (its toolbox): the dynamic view sets Source between BeginEdit and EndEdit.
    /// </summary>
    public class ContextMenuController : MenuSourceSynchManager, IContextMenuController
    {
        private int _editCount;
        private bool _sourceChanged;
        private ContextMenuSource _source;

        public ContextMenuSource Source
        {
            get => _source;
            set
            {
                if (_source == value)
                    return;

                _source = value;
                _sourceChanged = true;
                if (_editCount == 0)
                    ApplySource();
            }
        }

        public void BeginEdit() => _editCount++;

        public void EndEdit()
        {
            // An EndEdit with no open edit is ignored. For example, Begin, Begin, setting Source,
            // then End does nothing, and the second End applies the source.
            if (_editCount > 0 && --_editCount == 0 && _sourceChanged)
                ApplySource();
        }

        private void ApplySource()
        {
            _sourceChanged = false;
            // A minimum group level of -1 keeps the groups as given, since Recreate only regroups
            // above 0.
            Recreate(_source?.Items, -1);
        }
    }
}
