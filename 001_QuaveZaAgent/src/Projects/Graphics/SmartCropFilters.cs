namespace QuaveZa.Agent.Projects.Graphics
{
    /// <summary> 
    /// Identifies how the SmartCrop routine qualifies pixels {that are not obviously transparent}
    /// as transparent.  Currently implemented filters are Transparency (e.g., pixels with alpha=0)
    /// and studying the Top/Left pixel, then using this as a "key color". Color channel colors
    /// are calculated by [255 - tl_red, 255 - tl_green, 255 - tl_blue]
    /// </summary>
    public enum SmartCropFilters
    {
        /// <summary>
        /// Only pixels with alpha 0 count as transparent.
        /// </summary>
        Transparent     = 0,
        /// <summary>
        /// Pixels matching the key color taken from the top-left pixel count as transparent.
        /// </summary>
        TopLeftPixel    = 1
    }
}
