// The resource ids the head's code uses, numbered as aapt numbers Resources/. There is no Android
// build here to generate this file, so it is kept by hand: add an id with its resource.
namespace SeldaNor.Droid
{
  public partial class Resource
  {
    public partial class Layout
    {
      public const int Tabbar = 0x7f030000;
      public const int Toolbar = 0x7f030001;
    }
  }
}
