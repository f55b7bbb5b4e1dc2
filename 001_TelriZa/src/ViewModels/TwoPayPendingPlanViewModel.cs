namespace TelriZa.ViewModels
{
}
