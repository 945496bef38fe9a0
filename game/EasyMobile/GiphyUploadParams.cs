namespace EasyMobile
{
    /// <summary>
    /// Holds all the parameters for creating a Giphy upload.
    /// </summary>
    public struct GiphyUploadParams
    {
        /// <summary>
        /// As a struct, any field left unset stays null, and isHidden stays false.
        /// </summary>
        public string localImagePath;
        public string sourceImageUrl;
        public string tags;
        public string sourcePostUrl;
        public bool isHidden;
    }
}
