/*
 * Sizes and places WPF windows against the screen work area: TransferWindowSize scales a design
 * size to the work-area height and fits it to the work-area width, TransferWindowPostion either
 * centers the window or applies given coordinates, and InitScreenDPI records the device scale
 * factor.
 */
using System.Windows;

namespace UC_Sound_Tune
{
    public static class C_ScreenView
    {
        internal static double ScreenDPI = 1;
        internal static double DisplayMulti = 79.8 / 100;
        public static void InitScreenDPI(Window In_Window)
        {
            // M11 is the horizontal device-pixel scale, for example 1.5 at 144 DPI; the window
            // must already have a presentation source, since FromVisual returns null before that.
            ScreenDPI = PresentationSource.FromVisual(In_Window).CompositionTarget.TransformToDevice.M11;
        }
        public static Size TransferWindowSize(Window In_Window, double Width, double Height)
        {
            DisplayMulti = 95.0 / 100;
            // The design height is taken as part of a 2160-unit tall layout: a 1040-high work area
            // and Height 800 give 1040 / 2160 * 800 * 0.95 ≈ 365.9, and Width 1200 then gives
            // 548.9.
            double ScreenHeight = SystemParameters.WorkArea.Height / 2160 * Height * DisplayMulti;
            double ScreenWidth = ScreenHeight * (Width / Height);

            //如果不允許超出工作列
            if (ScreenWidth > SystemParameters.WorkArea.Width)
            {
                double scale = SystemParameters.WorkArea.Width / ScreenWidth;
                ScreenWidth *= scale;
                ScreenHeight = ScreenWidth / (Width / Height);
            }
            if (In_Window != null)
            {
                In_Window.Width = ScreenWidth;
                In_Window.Height = ScreenHeight;
            }
            return new Size(ScreenWidth, ScreenHeight);
        }
        public static void TransferWindowPostion(Window In_Window, double In_Left, double In_Top)
        {
            if (In_Window != null)
            {
                In_Window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Coordinates of exactly (0, 0) are read as a request to center, so this method
                // cannot place a window at the top-left corner.
                if (In_Left == 0 && In_Top == 0)
                {
                    // Before layout has run the actual size is still zero, so centering is
                    // skipped in that case.
                    if ((In_Window.ActualWidth > 0) && (In_Window.ActualHeight > 0))
                    {
                        In_Window.Left = (SystemParameters.WorkArea.Width - In_Window.ActualWidth) / 2;
                        In_Window.Top = (SystemParameters.WorkArea.Height - In_Window.ActualHeight) / 2;
                    }
                }
                else
                {
                    In_Window.Left = In_Left;
                    In_Window.Top = In_Top;
                }
            }
        }
    }
}
