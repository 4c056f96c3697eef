using Xamarin.Forms;

namespace S4EMobile.Core.Controls
{
    /// <summary>
    /// An entry with a rounded border; the platform renderer draws it.
    /// </summary>
    public class S4EEntry : Entry
    {
        public Color BorderColor { get; set; }
        public double CornerRadius { get; set; }
        public int BorderWidth { get; set; }
    }

    public enum ImageAlignment { Left, Right }

    /// <summary>
    /// An entry with a rounded border and an image beside its text; the platform renderer draws it.
    /// </summary>
    public class S4EImageEntry : Entry
    {
        public int BorderRadius { get; set; }
        public ImageSource Image { get; set; }
        public ImageAlignment ImageAlignment { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
    }
}
