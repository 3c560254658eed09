/*
 * Receives the result of an asynchronous remote wait for a trigger. When the result is true,
 * CallBack signals isCallBackCalled and asks every detector curve on the time-program GUI to clear
 * its progress display.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;

namespace ChromManager
{
    [Serializable]
    public class TrigerCallBack : MBRObj
    {
		/// <summary>
		/// Starts unset and is set only by a true result. Nothing in CallBack resets it, so it
		/// stays set once a trigger has arrived.
		/// </summary>
		public System.Threading.ManualResetEvent isCallBackCalled  =  new System.Threading.ManualResetEvent(false);		
		
		
        public AsyncCallback remoteCallback           =  null;
        public TrigerCallBack(Object parent) : base(parent)
        {			
            // This callback goes with BeginInvoke on a RemoteAsyncDelegate_WaitedTriggerCallBack;
            // CallBack casts AsyncDelegate to that type.
            remoteCallback              =  new AsyncCallback(CallBack);         
        }

        public delegate bool RemoteAsyncDelegate_WaitedTriggerCallBack(int channelIndexIn_Device, int parent_randomID, int trigerCallBack_randomID);
        public delegate void RemoteAsyncDelegate_ExitWaitedTriggerCallBack(int parent_randomID, int trigerCallBack_randomID);

        /// <summary>
        /// OneWay means a remote caller does not wait for this method or receive its exceptions.
        /// </summary>
        [OneWay()]
        public void CallBack(IAsyncResult ar)
        {				
			TrigerCallBack.RemoteAsyncDelegate_WaitedTriggerCallBack remoteAsyncDelegate_WaitedTriggerCallBack   =  (TrigerCallBack.RemoteAsyncDelegate_WaitedTriggerCallBack)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			// EndInvoke returns the remote method's bool and rethrows any exception the remote
			// call raised.
			bool ret  =  (bool)remoteAsyncDelegate_WaitedTriggerCallBack.EndInvoke(ar);


			if(ret == true)
			{
				isCallBackCalled.Set();


				GUI_TimeProgram gui_TimeProgram  =  (GUI_TimeProgram)Get_ParentObject("GUI_TimeProgram");
				SampleRun sampleRun              =  (SampleRun)Get_ParentObject("SampleRun");
	              
	             
				if(gui_TimeProgram != null)
				{
					for(int i=0; i < gui_TimeProgram.detectorDataList.Count; i++)
					{
						DetectorData detectorData  =  gui_TimeProgram.detectorDataList[i];

						// WaitOne(0, true) only tests whether the form-load event is set and never
						// blocks. The clear is posted to the control's UI thread through
						// BeginInvoke.
						if(sampleRun.sampleRun_Form_Load.WaitOne(0, true) == true &&  detectorData.detectorCurve_UserControl != null && detectorData.detectorCurve_UserControl.Disposing == false)
						{
							Threadings.BeginInvoke(detectorData.detectorCurve_UserControl, detectorData.detectorCurve_UserControl.updateProgressingControls_Delegate,
								DetectorCurve_UserControl.enum_UpdateProgressingControls_Purposes.Clear, 0, "");// Clear old progress.
						}
					}
				}
			}				
        }
    }
}
