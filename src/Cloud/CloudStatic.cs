namespace Assets.A.Module.Cloud
{
    public static class CloudStatic
    {
        public static bool Cloud_Is_Login;
    }
}
