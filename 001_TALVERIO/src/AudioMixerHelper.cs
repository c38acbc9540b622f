/*
 * Sets the master playback volume from a fraction in 0..1. SetVolume opens mixer device 0 and uses
 * GetVolumeControl to find the volume control on the speakers destination line and read its range.
 * On Windows versions whose major number is 5 it writes the scaled value through SetVolumeControl
 * and the winmm mixer API. On any other version it sets the default multimedia render endpoint's
 * scalar volume through the CoreAudioApi wrapper instead. The private structs mirror the winmm
 * mixer structures and are passed by ref or through CoTaskMem buffers that each helper allocates
 * and frees itself.
 */
using System;
using System.Runtime.InteropServices;

namespace TALVERIO
{
    public class AudioMixerHelper
    {
        /// <summary>
        /// These constants mirror the winmm header values the mixer calls expect; MMSYSERR_NOERROR
        /// (0) is the only return code the helpers treat as success.
        /// </summary>
        private const Int32 MMSYSERR_NOERROR = 0;
        private const Int32 MAXPNAMELEN = 32;  // max product name length (including NULL)

        private const Int32 MIXER_LONG_NAME_CHARS = 64;
        private const Int32 MIXER_SHORT_NAME_CHARS = 16;

        private const Int32 MIXER_GETLINEINFOF_COMPONENTTYPE = 3;
        private const Int32 MIXER_GETCONTROLDETAILSF_VALUE = 0;
        private const Int32 MIXER_GETLINECONTROLSF_ONEBYTYPE = 2;
        private const Int32 MIXER_SETCONTROLDETAILSF_VALUE = 0x0;

        private const Int32 MIXERLINE_COMPONENTTYPE_DST_FIRST = 0;
        private const Int32 MIXERLINE_COMPONENTTYPE_SRC_FIRST = 4096;
        private const Int32 MIXERLINE_COMPONENTTYPE_DST_SPEAKERS = 4;
        private const Int32 MIXERLINE_COMPONENTTYPE_SRC_MICROPHONE = 4099;
        private const Int32 MIXERLINE_COMPONENTTYPE_SRC_LINE = 4098;

        private const Int32 MIXERCONTROL_CT_CLASS_FADER = 0x50000000;
        private const Int32 MIXERCONTROL_CT_UNITS_UNSIGNED = 0x00030000;
        private const Int32 MIXERCONTROL_CONTROLTYPE_FADER = MIXERCONTROL_CT_CLASS_FADER | MIXERCONTROL_CT_UNITS_UNSIGNED; //0x50030000
        /// <summary>
        /// Volume is the fader type plus one, 0x50030001; it is the control type SetVolume asks
        /// GetVolumeControl to find on the speakers line.
        /// </summary>
        private const Int32 MIXERCONTROL_CONTROLTYPE_VOLUME = MIXERCONTROL_CONTROLTYPE_FADER + 1;

        /// <summary>
        /// The A-suffixed entry points take ANSI strings, which matches the default ANSI
        /// marshalling of the ByValTStr name fields in the structs below.
        /// </summary>
        [DllImport("winmm.dll")]
        private static extern int mixerClose(int hmx);
        [DllImport("winmm.dll")]
        private static extern int mixerGetControlDetailsA(int hmxobj, ref MIXERCONTROLDETAILS pmxcd, int fdwDetails);
        [DllImport("winmm.dll")]
        private static extern int mixerGetID(int hmxobj, int pumxID, int fdwId);
        [DllImport("winmm.dll")]
        private static extern int mixerGetLineControlsA(int hmxobj, ref MIXERLINECONTROLS pmxlc, int fdwControls);
        [DllImport("winmm.dll")]
        private static extern int mixerGetLineInfoA(int hmxobj, ref MIXERLINE pmxl, int fdwInfo);
        [DllImport("winmm.dll")]
        private static extern int mixerGetNumDevs();
        [DllImport("winmm.dll")]
        private static extern int mixerMessage(int hmx, int uMsg, int dwParam1, int dwParam2);
        [DllImport("winmm.dll")]
        private static extern int mixerOpen(out int phmx, int uMxId, int dwCallback, int dwInstance, int fdwOpen);
        [DllImport("winmm.dll")]
        private static extern int mixerSetControlDetails(int hmxobj, ref MIXERCONTROLDETAILS pmxcd, int fdwDetails);
        /// <summary>
        /// Field order defines the marshalled layout. cbStruct must be set from Marshal.SizeOf
        /// before each call, and paDetails points at the value data, cbDetails bytes per channel.
        /// </summary>
        private struct MIXERCONTROLDETAILS
        {
            public Int32 cbStruct;
            public Int32 dwControlID;
            public Int32 cChannels;
            public Int32 item;
            public Int32 cbDetails;
            public IntPtr paDetails;
        }
        /// <summary>
        /// Holds one unsigned-units value as it sits in the paDetails buffer; volume values are
        /// both read and written through it.
        /// </summary>
        private struct MIXERCONTROLDETAILS_UNSIGNED
        {
            public Int32 dwValue;
        }
        /// <summary>
        /// The ByValTStr fields are inlined fixed-size character arrays, so their SizeConst values
        /// fix the structure size that Marshal.SizeOf reports for cbStruct.
        /// </summary>
        private struct MIXERLINE
        {
            public Int32 cbStruct;
            public Int32 dwDestination;
            public Int32 dwSource;
            public Int32 dwLineID;
            public Int32 fdwLine;
            public Int32 dwUser;
            public Int32 dwComponentType;
            public Int32 cChannels;
            public Int32 cConnections;
            public Int32 cControls;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
            public string szName;
            public Int32 dwType;
            public Int32 dwDeviceID;
            public Int32 wMid;
            public Int32 wPid;
            public Int32 vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAXPNAMELEN)]
            public string szPname;
        }
        /// <summary>
        /// With cControls set to 1 and the one-by-type flag, pamxctrl must point at a buffer of
        /// cbmxctrl bytes that receives a single control description.
        /// </summary>
        private struct MIXERLINECONTROLS
        {
            public Int32 cbStruct;
            public Int32 dwLineID;
            public Int32 dwControl;
            public Int32 cControls;
            public Int32 cbmxctrl;
            public IntPtr pamxctrl;
        }

        /// <summary>
        /// Read back from the pamxctrl buffer; the volume code uses only dwControlID, lMinimum and
        /// lMaximum from it.
        /// </summary>
        private struct MIXERCONTROL
        {
            public Int32 cbStruct;
            public Int32 dwControlID;
            public Int32 dwControlType;
            public Int32 fdwControl;
            private Int32 cMultipleItems;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
            public string szName;
            public Int32 lMinimum;
            public Int32 lMaximum;
            [MarshalAs(UnmanagedType.U4)]
            public Int32 reserved;
        }

        /// <summary>
        /// Looks up the line of the given component type, then that line's control of ctrlType,
        /// then reads the control's current value. It returns true only when both the line and the
        /// control were found; mxc then holds the control and vCurrentVol its value. When the line
        /// lookup fails it returns false at once, with mxc left default and vCurrentVol at -1.
        /// </summary>
        private static Boolean GetVolumeControl(Int32 hmixer, Int32 componentType, Int32 ctrlType, out MIXERCONTROL mxc, out Int32 vCurrentVol)
        {
            MIXERLINECONTROLS mxlc = new MIXERLINECONTROLS();
            MIXERLINE mxl = new MIXERLINE();
            MIXERCONTROLDETAILS mxcd = new MIXERCONTROLDETAILS();
            MIXERCONTROLDETAILS_UNSIGNED mxcdU = new MIXERCONTROLDETAILS_UNSIGNED();

            mxc = new MIXERCONTROL();
            vCurrentVol = -1;

            // mixerGetLineInfoA checks cbStruct, and with the component-type flag it fills the
            // rest of mxl, dwLineID included, from dwComponentType.
            mxl.cbStruct = Marshal.SizeOf(mxl);
            mxl.dwComponentType = componentType;
            int rc = mixerGetLineInfoA(hmixer, ref mxl, MIXER_GETLINEINFOF_COMPONENTTYPE);
            if (rc == MMSYSERR_NOERROR)
            {
                // The buffer handed to mixerGetLineControlsA is this fixed size rather than the
                // structure's size, and cbmxctrl and mxc.cbStruct must match it, since the driver
                // writes at most cbmxctrl bytes into pamxctrl.
                Int32 mxctrlSize = 152; // just to be safe
                mxlc.pamxctrl = Marshal.AllocCoTaskMem(mxctrlSize);
                mxlc.cbStruct = Marshal.SizeOf(mxlc);
                mxlc.dwLineID = mxl.dwLineID;
                mxlc.dwControl = ctrlType;
                mxlc.cControls = 1;
                mxlc.cbmxctrl = mxctrlSize;

                mxc.cbStruct = mxctrlSize;
                // The one-by-type query finds the control by dwControlType on line dwLineID and
                // writes its description into the pamxctrl buffer.
                rc = mixerGetLineControlsA(hmixer, ref mxlc, MIXER_GETLINECONTROLSF_ONEBYTYPE);

                Boolean supported;
                if (rc == MMSYSERR_NOERROR)
                {
                    supported = true;
                    mxc = (MIXERCONTROL)Marshal.PtrToStructure(mxlc.pamxctrl, typeof(MIXERCONTROL));
                }
                else
                {
                    supported = false;
                }

                Int32 mxcdSize = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS));
                Int32 mxcdUSize = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED));

                mxcd.cbStruct = mxcdSize;
                mxcd.dwControlID = mxc.dwControlID;
                mxcd.paDetails = Marshal.AllocCoTaskMem(mxcdUSize);
                // A cChannels of 1 reads the control as one uniform value across all channels, so
                // a single MIXERCONTROLDETAILS_UNSIGNED is enough buffer.
                mxcd.cChannels = 1;
                mxcd.item = 0;
                mxcd.cbDetails = mxcdUSize;
                rc = mixerGetControlDetailsA(hmixer, ref mxcd, MIXER_GETCONTROLDETAILSF_VALUE);
                // The value is copied out of unmanaged memory here, before both buffers are freed
                // just below.
                mxcdU = (MIXERCONTROLDETAILS_UNSIGNED)Marshal.PtrToStructure(mxcd.paDetails, typeof(MIXERCONTROLDETAILS_UNSIGNED));
                vCurrentVol = mxcdU.dwValue;
                Marshal.FreeCoTaskMem(mxlc.pamxctrl);
                Marshal.FreeCoTaskMem(mxcd.paDetails);

                return supported;
            }
            return false;
        }
        /// <summary>
        /// Writes volume as the control's single uniform value and returns true only when
        /// mixerSetControlDetails reports no error. The caller supplies a value within mxc's
        /// lMinimum..lMaximum range.
        /// </summary>
        private static Boolean SetVolumeControl(Int32 hmixer, MIXERCONTROL mxc, Int32 volume)
        {
            Int32 rc;
            MIXERCONTROLDETAILS mxcd = new MIXERCONTROLDETAILS();
            MIXERCONTROLDETAILS_UNSIGNED mxcdU = new MIXERCONTROLDETAILS_UNSIGNED();

            mxcd.item = 0;
            mxcd.dwControlID = mxc.dwControlID;
            mxcd.cbStruct = Marshal.SizeOf(mxcd);
            mxcd.cbDetails = Marshal.SizeOf(mxcdU);
            mxcd.cChannels = 1;
            mxcdU.dwValue = volume;
            mxcd.paDetails = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(MIXERCONTROLDETAILS_UNSIGNED)));
            // fDeleteOld is false because the buffer was just allocated and holds no earlier
            // structure that would need releasing.
            Marshal.StructureToPtr(mxcdU, mxcd.paDetails, false);
            rc = mixerSetControlDetails(hmixer, ref mxcd, MIXER_SETCONTROLDETAILSF_VALUE);
            Marshal.FreeCoTaskMem(mxcd.paDetails);
            return (rc == MMSYSERR_NOERROR);
        }
        ///glosnosc z przedzialow [0,1]
        public static void SetVolume(double vol)
        {

            // The handle from mixerOpen on device 0 serves every mixer call below and is closed at
            // the end, whichever branch runs.
            Int32 hmixer;
            mixerOpen(out hmixer, 0, 0, 0, 0);

            MIXERCONTROL mxc;
            Int32 vCurrentVol;
            // If no volume control was found, mxc's range is 0..0 and vol_val works out to 0, so
            // nothing is written then.
            Boolean found = GetVolumeControl(hmixer, MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, MIXERCONTROL_CONTROLTYPE_VOLUME, out mxc, out vCurrentVol);
               
            //glosnosc, nie wiem jak to sie ma do CoreAudioApi, ktora jest dostepna od Vista (6)
            int vol_val = (int)Math.Round((mxc.lMaximum - mxc.lMinimum) * vol) + mxc.lMinimum;

            // Major version 5 takes the winmm path; every other major version takes the Core Audio
            // path, where vol_val is not used.
            if (Environment.OSVersion.Version.Major == 5)
            {
                //jak system jest starszy niz 6
                if (found) SetVolumeControl(hmixer, mxc, vol_val);
            }
            else
            {
                // Any failure on the Core Audio path is swallowed, and the volume is then left as
                // it was.
                try
                {
                    CoreAudioApi.MMDeviceEnumerator devEnum = new CoreAudioApi.MMDeviceEnumerator();
                    CoreAudioApi.MMDevice device = devEnum.GetDefaultAudioEndpoint(CoreAudioApi.EDataFlow.eRender, CoreAudioApi.ERole.eMultimedia);
                    // The endpoint volume takes the 0..1 fraction directly, with no scaling to a
                    // mixer range.
                    device.AudioEndpointVolume.MasterVolumeLevelScalar = (float)vol;
                }
                catch
                {
                }
            }

            mixerClose(hmixer);
        }
    }
}
