using GallaVik.Project;
using Com.AgvSensorWrapper.Structs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace AnticollisionDataModel
{
	/// <summary>
	/// Root settings of the sensor, stored as three '$'-separated sections: device configuration,
	/// output settings, then field sets as JSON.
	/// </summary>
	public class GlobalAnticollisionValues : BaseScreenValues
	{
        /// <summary>
        /// Copies only device and output settings; FieldSets and MonitoringScreenValues of the
        /// clone stay empty defaults.
        /// </summary>
        public GlobalAnticollisionValues Clone()
        {
            GlobalAnticollisionValues clone = new GlobalAnticollisionValues();
            clone.DeviceConfigurationScreenValues = new DeviceConfigurationScreenValues();
            clone.OutputSettingsScreenValues = new OutputSettingsScreenValues();
            clone.DeviceConfigurationScreenValues.CopyFrom(this.DeviceConfigurationScreenValues);
            clone.OutputSettingsScreenValues.CopyFrom(this.OutputSettingsScreenValues);
            return clone;
        }
        
		public DeviceConfigurationScreenValues DeviceConfigurationScreenValues { get; set; } = new DeviceConfigurationScreenValues();
        public OutputSettingsScreenValues OutputSettingsScreenValues { get; set; } = new OutputSettingsScreenValues();

        public MonitoringScreenValues MonitoringScreenValues { get; set; } = new MonitoringScreenValues();
        public List<ACFieldSet> FieldSets { get; set; } = new List<ACFieldSet>();
        private static GlobalAnticollisionValues _singleton;

		/// <summary>
		/// Resets device and output settings only; FieldSets and monitoring values keep their
		/// contents.
		/// </summary>
		public override void Default()
		{
			this.DeviceConfigurationScreenValues.Default();
            this.OutputSettingsScreenValues.Default();		  
        }

		public void CopyFrom(GlobalAnticollisionValues toCopy)
		{
            this.DeviceConfigurationScreenValues.CopyFrom(toCopy.DeviceConfigurationScreenValues);
            this.OutputSettingsScreenValues.CopyFrom(toCopy.OutputSettingsScreenValues);
            // A JSON round trip gives a deep copy, so field sets of the two objects share no
            // instances.
            FieldSets = JsonConvert.DeserializeObject<List<ACFieldSet>>(JsonConvert.SerializeObject(toCopy.FieldSets));
        }
		/// <summary>
		/// Expects at least three '$'-separated parts; fewer throws IndexOutOfRangeException. A '$'
		/// inside the first two sections would shift the split.
		/// </summary>
		public override void DeserializeObject(string toDeserialize)
		{
          
            string[] input = toDeserialize.Split(new[] { '$' }, 3);
			this.DeviceConfigurationScreenValues.DeserializeObject(input[0]);
			this.OutputSettingsScreenValues.DeserializeObject(input[1]);
            FieldSets = JsonConvert.DeserializeObject<List<ACFieldSet>>(input[2]);
        }


        public override string SerializeObject()
		{
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Invariant culture keeps number formatting independent of the machine, matching the
            // split in DeserializeObject.
            settings.Culture = CultureInfo.InvariantCulture;
            settings.Formatting = Newtonsoft.Json.Formatting.Indented;
            
            return (this.DeviceConfigurationScreenValues.SerializeObject() + "$" + this.OutputSettingsScreenValues.SerializeObject()) + "$" + JsonConvert.SerializeObject(FieldSets,settings);
        }

    }
}
