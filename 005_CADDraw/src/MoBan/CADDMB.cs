namespace CADDraw.MoBan
{
    /// <summary>
    /// The template server of MuBan.EJMBBBXX. Their texts are unknown (found nowhere in the
    /// project) and nothing reaches them: nothing calls EJMBBBXX.
    /// </summary>
    public static class CADDMB
    {
        /// <summary>Account sent with the template check.</summary>
        public const string ZHTX = nameof(ZHTX);
        /// <summary>Address of the template server.</summary>
        public const string MBDZ = nameof(MBDZ);
    }

    /// <summary>What MuBan.EJMBBBXX tells the template server about this installation.</summary>
    public static class AppInfo
    {
        // The text is unknown and nothing reaches it (nothing calls EJMBBBXX).
        const string lb5 = nameof(lb5);

        public static string Getlb5() => lb5;
    }
}
