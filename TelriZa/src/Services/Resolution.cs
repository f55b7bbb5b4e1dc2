/*
 * Density buckets valued in dpi; X1 to X3 follow 640 so each value stays distinct.
 */
namespace TelriZa.Services
{
  public enum Resolution
  {
    Ldpi = 120,
    Mdpi = 160,
    Hdpi = 240,
    Xhdpi = 320,
    Xxhdpi = 480,
    Xxxhdpi = 640,
    X1 = 640 + 1,
    X2 = 640 + 2,
    X3 = 640 + 3,
  }
}
