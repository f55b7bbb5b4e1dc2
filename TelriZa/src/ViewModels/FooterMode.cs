/*
 * Three display modes for a footer: see more, see all, or hidden.
 */
namespace TelriZa.ViewModels
{
  public enum FooterMode { SeeMore, SeeAll,Hide }
}
