/*
 * Holds a sensor's output settings: the function of each of four outputs, the active level of
 * those outputs and of the error output, and whether the status, logo and contamination LEDs are
 * on. It follows the same pattern as the device configuration values. The constructor applies
 * Default, and CopyFrom and Clone build instances with their own wrappers. SerializeObject and
 * DeserializeObject convert to and from a semicolon-separated line of twelve fields in a fixed
 * order. The equality members compare exactly those twelve fields.
 */
using System;
using Com.AgvSensorWrapper.Structs;
using WEnumerations;

namespace AnticollisionDataModel
{
    public class OutputSettingsScreenValues : GallaVik.Project.BaseScreenValues
    {

        public WOutputFunction OutputFunction
        { get; set; }

        public WActiveLevel OutputActiveLevel
        { get; set; }

        public WAgvSensorLeds AgvSensorLeds
        { get; set; }

        /// <summary>
        /// Default runs first so all three wrappers are non-null before serialization, comparison
        /// or hashing reads them.
        /// </summary>
        public OutputSettingsScreenValues()
        {
            Default();
        }

        /// <summary>
        /// Replaces all three wrappers with new ones built through their constructors from toCopy's
        /// values; toCopy and its wrappers must not be null.
        /// </summary>
        public void CopyFrom(OutputSettingsScreenValues toCopy)
        {
            this.OutputFunction = new WOutputFunction(toCopy.OutputFunction);
            this.OutputActiveLevel = new WActiveLevel(toCopy.OutputActiveLevel);
            this.AgvSensorLeds = new WAgvSensorLeds(toCopy.AgvSensorLeds);
        }

        // String contains DataValues in TextFormat for load and save
        public override string SerializeObject()
        {
            // The order is four output functions, then five active levels with ErrorLevel last,
            // then the status, logo and contamination LEDs, and DeserializeObject depends on these
            // positions. With the defaults the line is
            // "AllZonesOff;AllZonesOff;AllZonesOff;AllZonesOff;High;High;High;High;High;True;True;True".
            string outputConfigSerialized = this.OutputFunction.Output1.ToString() + ";" +
                 this.OutputFunction.Output2.ToString() + ";" +
                 this.OutputFunction.Output3.ToString() + ";" +
                 this.OutputFunction.Output4.ToString() + ";" +
                 this.OutputActiveLevel.Level1.ToString() + ";" +
                 this.OutputActiveLevel.Level2.ToString() + ";" +
                 this.OutputActiveLevel.Level3.ToString() + ";" +
                 this.OutputActiveLevel.Level4.ToString() + ";" +
                 this.OutputActiveLevel.ErrorLevel.ToString() + ";" +
                 this.AgvSensorLeds.StatusLed.ToString() + ";" +
                 this.AgvSensorLeds.LogoLed.ToString() + ";" +
                 this.AgvSensorLeds.ContaminationLed.ToString();
            return outputConfigSerialized;
        }

        // Input string contains DataValues in TextFormat for load and save
        public override void DeserializeObject(string toDeserialize)
        {
            int i = 0;
            // Each part is used once as i increases; a line with fewer than twelve parts throws
            // IndexOutOfRangeException, and extra parts are ignored.
            string[] sVals = toDeserialize.Split(';');

            // Enum.Parse turns the names written by ToString back into values; an unrecognised
            // name throws ArgumentException.
            OutputFunction = new WOutputFunction()
            {
                Output1 = (FunctionEnum)Enum.Parse(typeof(FunctionEnum), sVals[i++]),
                Output2 = (FunctionEnum)Enum.Parse(typeof(FunctionEnum), sVals[i++]),
                Output3 = (FunctionEnum)Enum.Parse(typeof(FunctionEnum), sVals[i++]),
                Output4 = (FunctionEnum)Enum.Parse(typeof(FunctionEnum), sVals[i++])
            };

            OutputActiveLevel = new WActiveLevel()
            {
                Level1 = (ActiveLevelEnum)Enum.Parse(typeof(ActiveLevelEnum), sVals[i++]),
                Level2 = (ActiveLevelEnum)Enum.Parse(typeof(ActiveLevelEnum), sVals[i++]),
                Level3 = (ActiveLevelEnum)Enum.Parse(typeof(ActiveLevelEnum), sVals[i++]),
                Level4 = (ActiveLevelEnum)Enum.Parse(typeof(ActiveLevelEnum), sVals[i++]),
                ErrorLevel = (ActiveLevelEnum)Enum.Parse(typeof(ActiveLevelEnum), sVals[i++])
            };

            // bool.ToString writes "True" or "False", which Boolean.Parse reads back; any other
            // text throws FormatException.
            AgvSensorLeds = new WAgvSensorLeds()
            {
                StatusLed = Boolean.Parse(sVals[i++]),
                LogoLed = Boolean.Parse(sVals[i++]),
                ContaminationLed = Boolean.Parse(sVals[i++])
            };
        }

        /// <summary>
        /// Same reference or both null counts as equal, and exactly one null counts as unequal.
        /// Otherwise all twelve serialized fields must match.
        /// </summary>
        public static bool operator ==(OutputSettingsScreenValues pVal1, OutputSettingsScreenValues pVal2)
        {
            bool returnValue;

            // The object casts in the next test keep it from calling this operator recursively.
            if (ReferenceEquals(pVal1, pVal2))
                returnValue = true;

            else if (((object)pVal1 == null) || ((object)pVal2 == null))
                returnValue = false;

            else
                returnValue =   pVal1.OutputFunction.Output1 == pVal2.OutputFunction.Output1 &&
                                pVal1.OutputFunction.Output2 == pVal2.OutputFunction.Output2 &&
                                pVal1.OutputFunction.Output3 == pVal2.OutputFunction.Output3 &&
                                pVal1.OutputFunction.Output4 == pVal2.OutputFunction.Output4 &&
                                pVal1.OutputActiveLevel.Level1 == pVal2.OutputActiveLevel.Level1 &&
                                pVal1.OutputActiveLevel.Level2 == pVal2.OutputActiveLevel.Level2 &&
                                pVal1.OutputActiveLevel.Level3 == pVal2.OutputActiveLevel.Level3 &&
                                pVal1.OutputActiveLevel.Level4 == pVal2.OutputActiveLevel.Level4 &&
                                pVal1.OutputActiveLevel.ErrorLevel == pVal2.OutputActiveLevel.ErrorLevel &&
                                pVal1.AgvSensorLeds.StatusLed == pVal2.AgvSensorLeds.StatusLed &&
                                pVal1.AgvSensorLeds.LogoLed == pVal2.AgvSensorLeds.LogoLed &&
                                pVal1.AgvSensorLeds.ContaminationLed == pVal2.AgvSensorLeds.ContaminationLed;

            return returnValue;
        }

        public static bool operator !=(OutputSettingsScreenValues pVal1, OutputSettingsScreenValues pVal2)
        {
            return !(pVal1 == pVal2);
        }

        public override bool Equals(object obj)
        {
            bool returnValue;
            // Another type or null gives false; everything else goes through operator ==, so
            // Equals and == stay consistent, as GetHashCode relies on.
            OutputSettingsScreenValues pVal = obj as OutputSettingsScreenValues;

            if (pVal == null)
                returnValue = false;

            else
                returnValue = this == pVal;

            return returnValue;
        }

        public override int GetHashCode()
        {
            // Wraps on overflow rather than throwing. Each field is folded in as hash * 23 +
            // fieldHash, and a bool hashes to 1 for true and 0 for false, so each of the three
            // default LEDs adds 1 after its multiply.
            unchecked
            {
                var hash = 17;
                hash = hash * 23 + OutputFunction.Output1.GetHashCode();
                hash = hash * 23 + OutputFunction.Output2.GetHashCode();
                hash = hash * 23 + OutputFunction.Output3.GetHashCode();
                hash = hash * 23 + OutputFunction.Output4.GetHashCode();
                hash = hash * 23 + OutputActiveLevel.Level1.GetHashCode();
                hash = hash * 23 + OutputActiveLevel.Level2.GetHashCode();
                hash = hash * 23 + OutputActiveLevel.Level3.GetHashCode();
                hash = hash * 23 + OutputActiveLevel.Level4.GetHashCode();
                hash = hash * 23 + OutputActiveLevel.ErrorLevel.GetHashCode();
                hash = hash * 23 + AgvSensorLeds.StatusLed.GetHashCode();
                hash = hash * 23 + AgvSensorLeds.LogoLed.GetHashCode();
                hash = hash * 23 + AgvSensorLeds.ContaminationLed.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Sets every output function to AllZonesOff, every level to High and all LEDs on. The
        /// wrappers are new objects, so copies taken earlier keep their values.
        /// </summary>
        public override void Default()
        {

            OutputFunction = new WOutputFunction()
            {
                Output1 = FunctionEnum.AllZonesOff,
                Output2 = FunctionEnum.AllZonesOff,
                Output3 = FunctionEnum.AllZonesOff,
                Output4 = FunctionEnum.AllZonesOff
            };

            OutputActiveLevel = new WActiveLevel()
            {
                Level1 = ActiveLevelEnum.High,
                Level2 = ActiveLevelEnum.High,
                Level3 = ActiveLevelEnum.High,
                Level4 = ActiveLevelEnum.High,
                ErrorLevel = ActiveLevelEnum.High
            };

            AgvSensorLeds = new WAgvSensorLeds()
            {
                ContaminationLed = true,
                StatusLed = true,
                LogoLed = true
            };
        }

        public OutputSettingsScreenValues Clone()
        {
            // The constructor's defaults are fully overwritten by CopyFrom.
            OutputSettingsScreenValues toReturn = new OutputSettingsScreenValues();

            toReturn.CopyFrom(this);

            return toReturn;
        }
    }
}
