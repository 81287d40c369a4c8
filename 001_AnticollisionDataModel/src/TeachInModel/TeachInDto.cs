namespace AnticollisionDataModel.TeachInModel
{
    /// <summary>
    /// Teach-in parameters for learning one field of a zone; FieldSetIndex and FieldReductionValue
    /// start at zero.
    /// </summary>
    public class TeachInDto
    {
        public WEnumerations.ZoneTypeEnum ZoneType { get; set; }
        public int FieldSetIndex { get; set; } = 0;
        public WUtils.MeasurmentUnit MeasurmentUnit { get; set; }
        public double FieldReductionValue { get; set; } = 0;
        public WEnumerations.FieldLearningStatusEnum LearningStatus { get; set; }
    }
}
