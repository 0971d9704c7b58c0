/*
 * Contract for screen metrics: pixel size, dots per inch on each axis and scale. It also converts
 * inches to size requests and measures the height and width of text for a font size and optional
 * font name.
 */
namespace Cyrotor.Services
{
    public interface IDisplay
    {
        int Height { get; }
        int Width { get; }
        double Xdpi { get; }
        double Ydpi { get; }
        double Scale { get; }

        double WidthRequestInInches(double inches);
        double HeightRequestInInches(double inches);
        double MeasureTextHeight(string text, double width, double fontSize, string fontName = null);
        double MeasureTextWidth(string text, double fontSize, string fontName = null);
    }
}
