/*
 * An instrument record that owns one list per kind of hardware, each created with the instrument
 * as its parent, and reports its own changes to the list that holds it. Serialize appends the
 * instrument fields and the device list after the base header, and DeSerialize must read them back
 * in exactly that order. The two image properties never return null while a MainForm ancestor can
 * be found: they fall back to a shared icon from the system directory, so that icon is what gets
 * saved when no image was set.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO; 
using System.IO.Compression; 
using System.Runtime.Serialization; 
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary; 
namespace ChromManager
{
   [Serializable]
   public class UserInstrumnet : MBRObj
   {
    /// <summary>
    /// Created signalled, so a wait on it returns at once until something resets it.
    /// </summary>
    public System.Threading.ManualResetEvent  userInstrumnetNotUsing;
      /// <summary>
      /// Raises ItemChanged at this instrument's index in its owner; does nothing when no owner is
      /// assigned.
      /// </summary>
      public  void OnRecordChanged()
      {
         if(OwnerList!=null)
         {
            OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
         }
      }
     
      internal UserInstrumnetList OwnerList 
      { 
         get
         {
            return ownerList; 
         }
         set
         {
            ownerList = value; 
         }
      }

      UserInstrumnetList ownerList = null;
      
      public string userInstrumnetDescriptions = "";
      public string location = "";
      public string remotingAddress = "";
      public string userInstrumnetCompany = "";
      public string userInstrumnetCompanyInformations = "";
      public System.Drawing.Image userInstrumnetCompanyLogo = null;
      public System.Drawing.Image userInstrumnetImage = null;//设备图片
      public string userInstrumnetHelp = "";
      public DeviceList deviceList = null;
      public DetectorList detectorList = null;
      public CE_HVList cE_HVList = null;
      public LCPumpList lCPumpList = null;
      public TTLInList tTLInList = null;
      public TTLOutPutList tTLOutPutList = null;
      public ValveOnOffList valveOnOffList = null;
      /// <summary>
      /// Each sublist is built with this instance as its parent, so deviceList exists before
      /// Serialize or DeSerialize uses it.
      /// </summary>
      public UserInstrumnet(object parent): base(parent)
         {
            userInstrumnetNotUsing = new System.Threading.ManualResetEvent(true);
            deviceList = new DeviceList(this);
            detectorList = new DetectorList(this);
            cE_HVList = new CE_HVList(this);
            lCPumpList = new LCPumpList(this);
            tTLInList = new TTLInList(this);
            tTLOutPutList = new TTLOutPutList(this);
            valveOnOffList=new ValveOnOffList(this);
         }
      /// <summary>
      /// The field order here is the stream format: base header, location, remoting address,
      /// company, company information, logo, image, help, then the device list.
      /// userInstrumnetDescriptions and the lists other than deviceList are not written.
      /// </summary>
      public override void Serialize(System.IO.Stream stream, IFormatter formatter)
      {
         base.Serialize(stream, formatter);
         formatter.Serialize(stream, (object)location);
         formatter.Serialize(stream, (object)remotingAddress);
         formatter.Serialize(stream, (object)userInstrumnetCompany);
         formatter.Serialize(stream, (object)userInstrumnetCompanyInformations);
         // Goes through the property, so a missing logo is saved as the fallback icon rather than
         // null.
         formatter.Serialize(stream,(object)UserInstrumnetCompanyLogo);
         formatter.Serialize(stream, (object)UserInstrumnetImage);
         formatter.Serialize(stream, (object)userInstrumnetHelp);

         deviceList.Serialize(stream, formatter);
      }
      public override Boolean DeSerialize(System.IO.Stream stream, IFormatter formatter)
      {
         base.DeSerialize(stream, formatter);
         location = (string)formatter.Deserialize(stream);
         remotingAddress = (string)formatter.Deserialize(stream);
         userInstrumnetCompany = (string)formatter.Deserialize(stream);
         userInstrumnetCompanyInformations = (string)formatter.Deserialize(stream);
         // Assigned through the property, so the stored image replaces the fallback and later
         // reads return it directly.
         UserInstrumnetCompanyLogo = (System.Drawing.Image)formatter.Deserialize(stream);
         UserInstrumnetImage = (System.Drawing.Image)formatter.Deserialize(stream);
         userInstrumnetHelp = (string)formatter.Deserialize(stream);
        
         deviceList.DeSerialize(stream, formatter);

         MemberModified = false;
         return true;
      }
      public System.Drawing.Image UserInstrumnetCompanyLogo
      {
         get
         {
             if (userInstrumnetCompanyLogo == null)
             {
                 // Needs a MainForm somewhere up the parent chain; the icon path is built from its
                 // systemDirectory.
                 MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                 return ChromManager.MainForm.Image_FromFile(mainForm.systemDirectory + "\\ChromProcedure.ico");
             }
             return userInstrumnetCompanyLogo;
         }
         set
         {
            userInstrumnetCompanyLogo = value;
         }
      }
      public System.Drawing.Image UserInstrumnetImage
      {
         get
         {
             if (userInstrumnetImage == null)
             {
                 MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                 return ChromManager.MainForm.Image_FromFile(mainForm.systemDirectory + "\\ChromProcedure.ico");
             }
             return userInstrumnetImage;
         }
         set
         {
            userInstrumnetImage = value;
         }
      }

      public Boolean InitializeUserInstrumnet()
      {
         return false;
      }
      public void CloseUserInstrumnet()
      {
      }
   }
}
