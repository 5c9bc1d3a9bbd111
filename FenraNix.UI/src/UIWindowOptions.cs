/*
 * Packs window display options into the bits of one byte, with each boolean property reading or
 * writing its own bit from 0 to 6.
 */
namespace FenraNix.UI
{
    public class UIWindowOptions
    {
        /// <summary>
        /// Each read builds a new instance, so changing the returned object does not affect later
        /// reads.
        /// </summary>
        public static UIWindowOptions Modal => new UIWindowOptions(false);
        public static UIWindowOptions Modeless => new UIWindowOptions(true);

        private byte _flag;

        public bool ModelessMode
        {
            get => this[0];
            set => this[0] = value;
        }

        public bool ShowWithoutActivation
        {
            get => this[1];
            set => this[1] = value;
        }

        /// <summary>
        /// Bit 2 stores the opposite value, so a new instance with all bits clear reports
        /// ShowInTaskbar as true.
        /// </summary>
        public bool ShowInTaskbar
        {
            get => !this[2];
            set => this[2] = !value;
        }

        public bool ShowTransparent
        {
            get => this[3];
            set => this[3] = value;
        }

        public bool Topmost
        {
            get => this[4];
            set => this[4] = value;
        }

        public bool Backdrop
        {
            get => this[5];
            set => this[5] = value;
        }

        public bool ShowMaximized
        {
            get => this[6];
            set => this[6] = value;
        }

        internal object UnderControl { get; set; }

        private bool this[int bit]
        {
            get => ((_flag >> bit) & 1) == 1;
            // Setting ORs in the mask and clearing ANDs with its complement. For example, setting
            // bit 3 on 0b0000_0001 gives 0b0000_1001, and clearing it again gives 0b0000_0001.
            set => _flag = (byte)(value ? _flag | (1 << bit) : _flag & ~(1 << bit));
        }


        public UIWindowOptions() { }
        private UIWindowOptions(bool modelessMode)
        {
            // Only bit 0 can be set here, so every other option starts cleared.
            _flag = (byte)(modelessMode ? 1 : 0);
        }
    }
}
