/*
 * Holds one snapshot of four input levels and five output levels as settable properties, and
 * compares snapshots by value. The constructor copies two level readings into the properties.
 * Equals, GetHashCode and the operators all use the same nine fields, so changing a property on an
 * instance already used as a hash key changes its hash.
 */
using Com.AgvSensorWrapper.Structs;
using System;

namespace AnticollisionDataModel.InputOutputModel
{
   public class InputOutputDataModel : IEquatable<InputOutputDataModel>
   {
      public WEnumerations.ActiveLevelEnum Input1 { get; set; }
      public WEnumerations.ActiveLevelEnum Input2 { get; set; }
      public WEnumerations.ActiveLevelEnum Input3 { get; set; }
      public WEnumerations.ActiveLevelEnum Input4 { get; set; }

      public WEnumerations.ActiveLevelEnum Output1 { get; set; }
      public WEnumerations.ActiveLevelEnum Output2 { get; set; }
      public WEnumerations.ActiveLevelEnum Output3 { get; set; }

      public WEnumerations.ActiveLevelEnum WarningOutput { get; set; }
      public WEnumerations.ActiveLevelEnum ErrorOutput { get; set; }

      public InputOutputDataModel()
      {
      }

      /// <summary>
      /// inputs may be null, which leaves Input1 to Input4 at the enum's default value; outputs is
      /// read without a check. Its fourth level becomes WarningOutput and its ErrorLevel becomes
      /// ErrorOutput.
      /// </summary>
      public InputOutputDataModel(WActiveLevel inputs, WActiveLevel outputs)
      {
         if (inputs != null)
         {
            Input1 = inputs.Level1;
            Input2 = inputs.Level2;
            Input3 = inputs.Level3;
            Input4 = inputs.Level4;
         }

         Output1 = outputs.Level1;
         Output2 = outputs.Level2;
         Output3 = outputs.Level3;
         WarningOutput = outputs.Level4;
         ErrorOutput = outputs.ErrorLevel;
      }

      /// <summary>
      /// Returns false for null and true for the same instance, without comparing fields; otherwise
      /// all nine levels must match.
      /// </summary>
      public bool Equals(InputOutputDataModel other)
      {
         if (other is null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         return Input1 == other.Input1 &&
                Input2 == other.Input2 &&
                Input3 == other.Input3 &&
                Input4 == other.Input4 &&
                Output1 == other.Output1 &&
                Output2 == other.Output2 &&
                Output3 == other.Output3 &&
                WarningOutput == other.WarningOutput &&
                ErrorOutput == other.ErrorOutput;
      }

      public override bool Equals(object obj)
      {
         return Equals(obj as InputOutputDataModel);
      }

      /// <summary>
      /// Mixes the same fields Equals compares, so equal models hash alike. unchecked lets the
      /// multiply by 23 wrap on overflow rather than throw; the first step gives 17 * 23 = 391 plus
      /// Input1's hash.
      /// </summary>
      public override int GetHashCode()
      {
         unchecked
         {
            int hash = 17;
            hash = hash * 23 + Input1.GetHashCode();
            hash = hash * 23 + Input2.GetHashCode();
            hash = hash * 23 + Input3.GetHashCode();
            hash = hash * 23 + Input4.GetHashCode();
            hash = hash * 23 + Output1.GetHashCode();
            hash = hash * 23 + Output2.GetHashCode();
            hash = hash * 23 + Output3.GetHashCode();
            hash = hash * 23 + WarningOutput.GetHashCode();
            hash = hash * 23 + ErrorOutput.GetHashCode();
            return hash;
         }
      }

      /// <summary>
      /// Two nulls are equal and one null is unequal; otherwise the result comes from Equals.
      /// </summary>
      public static bool operator ==(InputOutputDataModel left, InputOutputDataModel right)
      {
         if (left is null)
         {
            return right is null;
         }

         return left.Equals(right);
      }

      public static bool operator !=(InputOutputDataModel left, InputOutputDataModel right)
      {
         return !(left == right);
      }
   }
}
