/*
 * Scope token for a builder section: disposing it calls End once, and later Dispose calls do
 * nothing.
 */
using System.ComponentModel;

namespace FenraNix.UI.Components
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ref struct DataStateBuilderSection
    {
        private DataStateBuilder _stateBuilder;

        public DataStateBuilderSection(DataStateBuilder stateBuilder)
        {
            _stateBuilder = stateBuilder;
        }

        public void Dispose()
        {
            if (_stateBuilder != null)
            {
                _stateBuilder.End();
                _stateBuilder = null;
            }
        }
    }
}
