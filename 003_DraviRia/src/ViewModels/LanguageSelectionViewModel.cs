/*
 * Delegate types that each pass one int selection value.
 */
namespace DraviRia.ViewModels
{
    public delegate void SetLanguageSelection(int value);
    public delegate void SetEnvironmentSelection(int value);

    public delegate void SetShowAzureSelection(int value);
}
