using Enums;
using Interfaces;

namespace Extensions
{
    /// <summary>One item of the side menu.</summary>
    public class MenuModel : IMenuModel
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public MenuType Type { get; set; }
    }

    /// <summary>What a push notification carries: the action names the page it opens.</summary>
    public class PushNotificationModel
    {
        public string title { get; set; }
        public string message { get; set; }
        public string icon { get; set; }
        public string action { get; set; }
    }
}
