using System;
using System.Runtime.InteropServices;
namespace Com.AgvSensorWrapper.Sensor {

	// Definition into Com.AgvSensorWrapper.Sensor namespace
	// Wrapper for the Sensor class.

	public partial class WAgvSensor: TaltaNia.TaltaNiaSensor, IDisposable {

		// Destructor
		private unsafe void Destroy()
		{
			BaseSensor* sensor = (BaseSensor*)_sensor;
			if (sensor != null)
			{
				Module1.Destructor_0(sensor);
				Module1.delete(sensor, 1688);
				_sensor = default;
			}
			GC.KeepAlive(this);
		}
		
		public override unsafe WUtils.WCommunicationStatus Initialize()
		{
			((TaltaNia.TaltaNiaSensor)(this._wRawData)).Communication = base.Communication;
			Module1.SetCommunication((BaseSensor*)_sensor, (BaseCommunication*)base.Communication.__n8f2a9749a834322b4fcb0db0);
			
			WUtils.WCommunicationStatus ret = this._wRawData.Initialize();
			GC.KeepAlive(this);
			return ret;
		}
		
		public WSensorData.WRawData RetrieveRawData()
		{
			WSensorData.WRawData ret;
			ret = this._wRawData.RetrieveRawData();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SendMdi
		public void SendMdi()
		{
			this._wRawData.SendMdi();
			GC.KeepAlive(this);
		}
		
		// Implementation of the non-static method StopMdi
		public void StopMdi()
		{
			this._wRawData.StopMdi();
			GC.KeepAlive(this);
		}
		
		// Implementation of the non-static method GetRawDataExchangeMode
		public WEnumerations.Protocol GetRawDataExchangeMode()
		{
			WEnumerations.Protocol ret = this._wRawData.GetRawDataExchangeMode();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetAngleRange
		public WAngleRange GetAngleRange()
		{
			WAngleRange ret = this._wRawData.GetAngleRange();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetDataPacketType
		public WEnumerations.ScanPacketType GetDataPacketType()
		{
			WEnumerations.ScanPacketType ret = this._wRawData.GetDataPacketType();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetImmunityLevel
		public uint GetImmunityLevel()
		{
			uint ret = this._wRawData.GetImmunityLevel();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetContaminationThreshold
		public WContaminationThreshold GetContaminationThreshold()
		{
			WContaminationThreshold ret = this._wRawData.GetContaminationThreshold();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetVersion
		public override WSoftwareVersion GetVersion()
		{
			WSoftwareVersion ret = this._wRawData.GetVersion();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetTemperature
		public int GetTemperature()
		{
			int ret = this._wRawData.GetTemperature();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetErrorLog
		public System.Collections.Generic.List<WRawDataError> GetErrorLog()
		{
			System.Collections.Generic.List<WRawDataError> ret = this._wRawData.GetErrorLog();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetNetworkInformation
		public WNetworkInformation GetNetworkInformation()
		{
			WNetworkInformation ret = this._wRawData.GetNetworkInformation();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method GetDeviceName
		public string GetDeviceName()
		{
			string ret = this._wRawData.GetDeviceName();
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SetRawDataExchangeMode
		public WConfigurationResult SetRawDataExchangeMode(WEnumerations.Protocol pProtocol)
		{
			WConfigurationResult ret = this._wRawData.SetRawDataExchangeMode(pProtocol);
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SetDataPacketType
		public WConfigurationResult SetDataPacketType(WEnumerations.ScanPacketType pPacketType)
		{
			WConfigurationResult ret = this._wRawData.SetDataPacketType(pPacketType);
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SetAngleRange
		public WConfigurationResult SetAngleRange(WAngleRange pAngleRange)
		{
			WConfigurationResult ret = this._wRawData.SetAngleRange(pAngleRange);
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SetImmunityLevel
		public WConfigurationResult SetImmunityLevel(int pImmunityLevel)
		{
			WConfigurationResult ret = this._wRawData.SetImmunityLevel(pImmunityLevel);
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SetContaminationThreshold
		public WConfigurationResult SetContaminationThreshold(WContaminationThreshold pContaminationThreshold)
		{
			WConfigurationResult ret = this._wRawData.SetContaminationThreshold(pContaminationThreshold);
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SetNetworkInformation
		public WConfigurationResult SetNetworkInformation(WNetworkInformation pNetwork)
		{
			WConfigurationResult ret = this._wRawData.SetNetworkInformation(pNetwork);
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method SetDeviceName
		public WConfigurationResult SetDeviceName(string pName)
		{
			WConfigurationResult ret = this._wRawData.SetDeviceName(pName);
			GC.KeepAlive(this);
			return ret;
		}
		
		// Implementation of the non-static method ResetDevice
		public void ResetDevice()
		{
			this._wRawData.ResetDevice();
			GC.KeepAlive(this);
		}
		
		// Implementation of the non-static method RebootDevice
		public void RebootDevice()
		{
			this._wRawData.RebootDevice();
			GC.KeepAlive(this);
		}
		
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				Destroy();
			}
		}
		public sealed override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		private WRawDataSensor _wRawData;
	}  // WAgvSensor
	
}
