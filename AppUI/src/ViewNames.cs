namespace AppUI
{
    /// <summary>
    /// The names the screens are registered and navigated to under.
    /// </summary>
    public static class ViewNames
    {
        public const string AddChildView = "AddChildView";
        public const string DataDisclosureAgreementView = "DataDisclosureAgreementView";
        public const string DeviceAlreadySupervisedView = "DeviceAlreadySupervisedView";
        public const string DeviceDisconnectedView = "DeviceDisconnectedView";
        public const string DeviceLimitReachedView = "DeviceLimitReachedView";
        public const string SetupSuccessView = "SetupSuccessView";

        // Screens of the larger program, not in this source.
        public const string SelectChildUserView = "SelectChildUserView";
        public const string LoginView = "LoginView";
        public const string DeviceListView = "DeviceListView";
    }
}
