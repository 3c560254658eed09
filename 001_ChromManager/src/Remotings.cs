/*
 * Hosts and reaches an instrument server over .NET Remoting, and keeps the local instrument device
 * list on disk. The server side registers a TCP server channel on the configured port and
 * publishes InstrumentServer as one shared object. The client side connects on a worker thread
 * while the caller polls it for about five seconds and then copies the results back. That worker
 * builds a URL from the given target, gets a proxy and registers itself with IncreaseClientCount.
 * Disconnecting works the same way with DecreaseClientCount. Device configuration reads
 * LocalInstrumentDevices.bin from the system directory, creating a default file if needed, shows
 * the editor and writes the list back.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;

namespace ChromManager
{
	[Serializable]
    public class Remotings : System.MarshalByRefObject
    {
        #region ---------------------------------   To create or connect to InstrumentServer ... ...
        public Remotings()
        {		
        }

        // The instrument server's port: the setting "InstrumentServerPort" of ChromManager.exe.config.
        public static int port  =  int.Parse(System.Configuration.ConfigurationManager.AppSettings["InstrumentServerPort"] ?? "8989");

        /// <summary>
        /// Returns false when any step throws, such as the port being taken, and the caller only
        /// learns that hosting failed.
        /// </summary>
        public static bool CheckToCreateLocalInstrumentServer()
        {
			try
			{
				int port           =  Remotings.port;

				IDictionary props  =  new Hashtable();
				// An empty channel name lets this channel be registered next to other channels in
				// the same process, such as the client channel that the connect worker registers.
				props["name"]      =  "";  
				props["priority"]  =  1;
				props["port"]      =  port;

				BinaryServerFormatterSinkProvider sinkProvider  =  new BinaryServerFormatterSinkProvider();

				// TCP, not HTTP: Mono's HTTP remoting client stops answering after two calls.
				TcpServerChannel channel  =  new TcpServerChannel(props, sinkProvider);
				ChannelServices.RegisterChannel(channel);
				RemotingConfiguration.ApplicationName  =  "ChromManager";
				// Singleton mode makes every client call the same InstrumentServer instance, so
				// the client count it keeps covers all connections.
				RemotingConfiguration.RegisterWellKnownServiceType(typeof(InstrumentServer), "ChromManager_InstrumentServer_URI", WellKnownObjectMode.Singleton);
			}
			catch(Exception)
			{
				return false;
			}

			return true;

        }

		/// <summary>
		/// Returns true at once when a server is already held. Otherwise the worker gets the
		/// current values of the references, and its results are copied back into the ref arguments
		/// only if it finishes in time.
		/// </summary>
		public static bool CheckToConnectToInstrumentServer(string instrumentServer_IPAdd, ref InstrumentServer instrumentServer, ref Exception exception)
		{
			if(instrumentServer != null)
				return true;

			CheckToConnectToInstrumentServer_Thread checkToConnectToInstrumentServer_Thread  =  new CheckToConnectToInstrumentServer_Thread(instrumentServer_IPAdd, instrumentServer, exception);
			System.Threading.Thread thread  =  new System.Threading.Thread(new System.Threading.ThreadStart(checkToConnectToInstrumentServer_Thread.CheckToConnectToInstrumentServer));
			thread.Start();


			// Fifty polls at 100 ms give the worker about five seconds. On timeout the method
			// returns false, leaves both ref arguments unchanged, and the worker keeps running
			// with its result ignored.
			for(int i=0; i<50; i++)
			{
				if(thread.IsAlive == false)
				{
					instrumentServer  =  checkToConnectToInstrumentServer_Thread.instrumentServer;
					exception  =  checkToConnectToInstrumentServer_Thread.exception;

					// Gives true only if the worker both got a proxy and completed
					// IncreaseClientCount.
					return instrumentServer != null;
				}

				System.Threading.Thread.Sleep(100);
			}

			return false;
		}

		/// <summary>
		/// The caller's reference is set to null on every path, whether or not the decrement
		/// finishes within the five-second wait.
		/// </summary>
		public static void CheckToDisConnectToInstrumentServer(ref InstrumentServer instrumentServer)
		{
			if(instrumentServer == null)
				return;

			CheckToDisConnectToInstrumentServer_Thread checkToDisConnectToInstrumentServer_Thread  =  new CheckToDisConnectToInstrumentServer_Thread(instrumentServer);
			System.Threading.Thread thread  =  new System.Threading.Thread(new System.Threading.ThreadStart(checkToDisConnectToInstrumentServer_Thread.CheckToDisConnectToInstrumentServer));
			thread.Start();


			for(int i=0; i<50; i++)
			{
				if(thread.IsAlive == false)
				{
					instrumentServer  =  null;

					return;
				}

				System.Threading.Thread.Sleep(100);
			}

			instrumentServer  =  null;
		}

		#endregion



        #region Configurations ...
        public void barButtonItem_HardwareConfigurations_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

		}

		/// <summary>
		/// The list is written back after the dialog closes, whatever the dialog's result, so edits
		/// the dialog made to used_DeviceList are saved.
		/// </summary>
		public static void Configure_LocalInstrumentDevices(MainForm mainForm)
		{
            Used_DeviceList used_DeviceList  =  Load_LocalInstrumentDevices(mainForm.systemDirectory);
            used_DeviceList.parent  =  mainForm;
            string usedDevices_FileName  =  mainForm.systemDirectory + "\\" + "LocalInstrumentDevices.bin";

            Configure_LocalInstrumentDevices configure_LocalInstrumentDevices  =  new Configure_LocalInstrumentDevices(used_DeviceList, mainForm);
			configure_LocalInstrumentDevices.ShowDialog();

            // FileMode.Create truncates any existing file before the list is serialized.
            Stream fileStream_3  =  new FileStream(usedDevices_FileName, FileMode.Create, FileAccess.Write, FileShare.Read);
            IFormatter binaryFormatter_3  =  new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            used_DeviceList.Serialize(fileStream_3, binaryFormatter_3);
            fileStream_3.Close();
		}

		// The saved configuration that the instrument server loads; one MP9401 ch2_24bit when none is saved yet.
		public static Used_DeviceList Load_LocalInstrumentDevices(string systemDirectory)
		{
            Used_DeviceList used_DeviceList  =  new Used_DeviceList(null);
            string usedDevices_FileName  =  systemDirectory + "\\" + "LocalInstrumentDevices.bin";

            // On first run a default list is written and then read back like an existing file, so
            // both paths return a deserialized list.
            if(File.Exists(usedDevices_FileName) == false)
            {
				Stream fileStream  =  new FileStream(usedDevices_FileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                IFormatter binaryFormatter  =  new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                used_DeviceList.Add(new Used_Device(used_DeviceList, Device.enum_DeviceType.MP9401, MP9401.enum_SubType.ch2_24bit));
                used_DeviceList.Serialize(fileStream, binaryFormatter);

                fileStream.Close();
            }


            Stream fileStream_2  =  new FileStream(usedDevices_FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            IFormatter binaryFormatter_2  =  new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            used_DeviceList.DeSerialize(fileStream_2, binaryFormatter_2);
            fileStream_2.Close();

            // Each device's Name and name_SubType are reset to the name of its expected device
            // type, so a device of type MP9401 gets the name "MP9401".
            for (int i = 0; i < used_DeviceList.Count; i++)
            {
                used_DeviceList[i].Name  =  used_DeviceList[i].expectedDeviceType.ToString();
                used_DeviceList[i].name_SubType  =  used_DeviceList[i].Name;
            }
            return used_DeviceList;
		}
        #endregion
	}

	/// <summary>
	/// Carries the input and the results between the calling thread and the worker. The caller
	/// reads instrumentServer and exception only after the thread has ended.
	/// </summary>
	public class CheckToConnectToInstrumentServer_Thread
	{
		public string instrumentServer_IPAdd        =  "";
		public InstrumentServer instrumentServer    =  null;
		public Exception exception                  =  null;

		public CheckToConnectToInstrumentServer_Thread(string instrumentServer_IPAdd, InstrumentServer instrumentServer, Exception exception)
		{
			this.instrumentServer_IPAdd  =  instrumentServer_IPAdd;
			this.instrumentServer        =  instrumentServer;
			this.exception               =  exception;
		}

		public void CheckToConnectToInstrumentServer()
		{
			int port           =  Remotings.port;

			IDictionary props  =  new Hashtable();
			props["name"]      =  "";
			props["priority"]  =  1;
			props["port"]      =  port;

			BinaryClientFormatterSinkProvider sinkProvider  =  new BinaryClientFormatterSinkProvider();

			TcpClientChannel channel  =  new TcpClientChannel(props, sinkProvider);
			ChannelServices.RegisterChannel(channel);

			string url  =  "";

			if(instrumentServer_IPAdd == "Local Instrument")
			{
				url  =  "tcp://localhost:" + port + "/ChromManager_InstrumentServer_URI";
			}
			else if(instrumentServer_IPAdd.IndexOf("www") >= 0)
			{
				// A name containing "www" is passed to the channel as typed, without a DNS lookup
				// here.
				url  =  "tcp://" + instrumentServer_IPAdd + ":" + port + "/ChromManager_InstrumentServer_URI";
			}
			else
			{
				// Text with at least three dots, as in a.b.c.d, is treated as an IP address. Text
				// with fewer dots, such as one, goes to DNS.
				bool isIPAddress  =  false;

				if(instrumentServer_IPAdd.IndexOf(".") >= 0)
				{
					int dotIndex  =  instrumentServer_IPAdd.IndexOf(".", 0);
					dotIndex      =  instrumentServer_IPAdd.IndexOf(".", dotIndex + 1);
					if(dotIndex >= 0)
					{
						dotIndex  =  instrumentServer_IPAdd.IndexOf(".", dotIndex + 1);
						if(dotIndex >= 0)
							isIPAddress  =  true;
					}
				}

				if(isIPAddress == true)
				{
					url  =  "tcp://" + instrumentServer_IPAdd + ":" + port + "/ChromManager_InstrumentServer_URI";
				}
				else
				{
					try
					{
						// Only the first resolved address is used. A lookup failure is swallowed
						// and leaves url empty.
						System.Net.IPHostEntry hostEntry  =  System.Net.Dns.GetHostByName(instrumentServer_IPAdd);
						System.Net.IPAddress[] addressList  =  hostEntry.AddressList;

						if(addressList.Length > 0)
							url  =  "tcp://" + addressList[0].ToString() + ":" + port + "/ChromManager_InstrumentServer_URI";
					}
					catch(Exception)
					{
					}
				}
			}

			// A host name that was not found leaves url empty, which no channel takes.
			try
			{
				// Activator.GetObject only builds a proxy, so an unreachable server usually shows
				// up in the IncreaseClientCount call below rather than here.
				instrumentServer  =  (InstrumentServer)Activator.GetObject(typeof(InstrumentServer), url);
			}
			catch(Exception e)
			{
				exception         =  e;
				// The message box is shown on the worker thread while the caller is still polling.
				MessageBox.Show(e.Message);
			}

			if(instrumentServer != null)
			{
				try
				{
					instrumentServer.IncreaseClientCount();
				}
				catch(Exception e)
				{
					// Dropping the proxy after a failed registration makes the caller see null and
					// report the connection as failed.
					instrumentServer  =  null;
					exception         =  e;
					MessageBox.Show(e.Message);
				}
			}
		}
	}

	/// <summary>
	/// Holds the proxy to unregister from, so the call can run on a thread the caller can time out.
	/// </summary>
	public class CheckToDisConnectToInstrumentServer_Thread
	{
		public InstrumentServer instrumentServer  =  null;

		public CheckToDisConnectToInstrumentServer_Thread(InstrumentServer instrumentServer)
		{
			this.instrumentServer  =  instrumentServer;
		}

		public void CheckToDisConnectToInstrumentServer()
		{
			// A server that is gone or unreachable has no count to decrease; the caller drops it all the same.
			try
			{
				instrumentServer.DecreaseClientCount();
			}
			catch(Exception)
			{
			}
		}
	}
}
