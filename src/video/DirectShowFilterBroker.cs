namespace DirectShowLib.Utils
{
    /// <summary>
    /// The project's list of DirectShow audio renderers (sound cards), read when it is created.
    /// </summary>
    public class DirectShowFilterBroker
    {
        public DirectShowFilterBroker()
        {
            DsSoundCards = DsDevice.GetDevicesOfCat(FilterCategory.AudioRendererCategory);
        }

        public DsDevice[] DsSoundCards { get; }
    }
}
