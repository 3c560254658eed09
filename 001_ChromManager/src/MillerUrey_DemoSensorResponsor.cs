/*
 * Runs a background loop that drives a demo through the MP9401 board. The constructor starts a
 * thread that plays a sound, clears the digital outputs and sets the two analog outputs. Every 100
 * ms it reads the digital inputs and asks the sequence form, through BeginInvoke, to play one demo
 * content. MainForm's beUsing_PlayOneDemoContent event gates each dispatch, and isNotAskedToStop
 * keeps the loop alive until StopToRun resets it.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using System.Security.Principal;

namespace ChromManager
{
    public class MillerUrey_DemoSensorResponsor
    {
        public enum enum_DemoContents
        {
            MainReactor,
            VaporGenerator,
            UVLightSource,
            Condenser,
            SolventReservoirs,
            SampleInjectionUnit,
            SeparationAndDetection,
            SignalConversionAndDataProcessing
        }

        public Sequence sequence = null;
        public MP9401 mP9401 = null;

        private MainForm mainForm = null;
        /// <summary>
        /// Set while the loop may run; StopToRun resets it, and the loop ends at its next check.
        /// </summary>
        public ManualResetEvent isNotAskedToStop = new ManualResetEvent(true);
        public Thread startToRun = null;

        /// <summary>
        /// A device that is not an MP9401 throws InvalidCastException here. The polling thread is
        /// already running when the constructor returns.
        /// </summary>
        public MillerUrey_DemoSensorResponsor(Sequence sequence, Device device)
        {
            this.sequence = sequence;
            this.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");

            this.mP9401 = (MP9401)device;


            {
                isNotAskedToStop.Set();
                this.startToRun = new Thread(this.StartToRun);
                this.startToRun.Start();
            }
        }

        public void StartToRun()
        {
            MainForm.PlaySound(mainForm.systemDirectory + @"\MillerUrey_DemoSystem\Thunder-Supershe-991.wav", IntPtr.Zero, MainForm.PlaySoundFlags.SND_ASYNC | MainForm.PlaySoundFlags.SND_NOWAIT | MainForm.PlaySoundFlags.SND_FILENAME);
            this.mP9401.ClearDOutStates(this.mP9401.dOutStates, 0);
            MP9401.MP9401_DO(this.mP9401.hDevice, this.mP9401.GetDoutState_Port(this.mP9401.dOutStates));

            MP401.MP401_DA(this.mP9401.hDevice, 0, 0);
            MP401.MP401_DA(this.mP9401.hDevice, 1, 0);

            Thread.Sleep(2000);

            MP401.MP401_DA(this.mP9401.hDevice, 0, 2047);
            MP401.MP401_DA(this.mP9401.hDevice, 1, 0);
            // Index used when the idle timeout fires. It steps 0 to 7 and then wraps, as many
            // values as enum_DemoContents has members.
            int toStart_Restart_PlayOneDemoContent = 0;
            while (this.isNotAskedToStop.WaitOne(0, true))
            {
                // Dispatches only while the event is unset. It is set before BeginInvoke, so later
                // polls of this loop queue no second content.
                if (!this.mainForm.beUsing_PlayOneDemoContent.WaitOne(0, true))
                {
                    int[] dis = new int[mP9401.availableChannels_DI];
                    dis = mP9401.GetDI_Port();
                    // The first input reading 0, in index order, picks the content with that
                    // index; for example, inputs {1,1,0,0} start content 2.
                    for (int indexOf_DI = 0; indexOf_DI < dis.Length; indexOf_DI++)
                    {
                        if (dis[indexOf_DI] == 0)
                        {
                            this.mainForm.beUsing_PlayOneDemoContent.Set();
                            this.sequence.sequence_Form.BeginInvoke(this.sequence.sequence_Form.playOneDemoContent_Delegate, indexOf_DI, this.mP9401);

                            break;
                        }
                        if ((DateTime.Now - mainForm.runDateTime_PlayOneDemoContent).TotalMinutes > 2)
                        {
                            this.mainForm.beUsing_PlayOneDemoContent.Set();
                            this.sequence.sequence_Form.BeginInvoke(this.sequence.sequence_Form.playOneDemoContent_Delegate, toStart_Restart_PlayOneDemoContent, this.mP9401);
                            toStart_Restart_PlayOneDemoContent++;
                            if (toStart_Restart_PlayOneDemoContent > 7)
                            {
                                toStart_Restart_PlayOneDemoContent = 0;
                            }
                            break;
                        }

                    }
                }
                Thread.Sleep(100);
            }
        }

        public void StopToRun()
        {
            // Acts only while running, so a repeated call does nothing. Both analog outputs return
            // to 0 before the loop is told to stop.
            if (this.isNotAskedToStop != null && this.isNotAskedToStop.WaitOne(0, true))
            {
                MP401.MP401_DA(this.mP9401.hDevice, 0, 0);
                MP401.MP401_DA(this.mP9401.hDevice, 1, 0);
                this.isNotAskedToStop.Reset();
            }
        }

        public void SearchAvailableDevice()
        {

        }

    }


}
