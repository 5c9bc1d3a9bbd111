/*
 * Holds the position and size of one element found by FindTags in an HTML string.
 */
namespace TalteZa.Android.Device
{
    public class HtmlTag
    {
        public string Tag { get; set; }

        public bool IsSelfClosing { get; set; }

        public int StartPosition { get; set; }

        public int Length { get; set; }

        public int ContentLength { get; set; }
    }
}
