// Stand-in for Windows' Core Audio API (the MMDevice audio endpoint API that TALVERIO's
// AudioMixerHelper.SetVolume uses). This machine has no such device: the default render endpoint
// only keeps the master volume it is given.
namespace CoreAudioApi
{
    public enum EDataFlow { eRender }

    public enum ERole { eMultimedia }

    public class MMDeviceEnumerator
    {
        private static readonly MMDevice defaultRender = new MMDevice();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            return defaultRender;
        }
    }

    public class MMDevice
    {
        private readonly AudioEndpointVolume volume = new AudioEndpointVolume();

        public AudioEndpointVolume AudioEndpointVolume { get { return volume; } }
    }

    public class AudioEndpointVolume
    {
        public float MasterVolumeLevelScalar { get; set; }
    }
}
