namespace AnticollisionDataModel
{
    /// <summary>
    /// One named field set holding its near, middle and far protective fields; all three start as
    /// empty fields, never null.
    /// </summary>
    public class ACFieldSet
    {
        public int FieldNumber { get; set; }
        public string FieldName { get; set; }        
        public FieldSetDto NearField { get; set; } = new FieldSetDto();
        public FieldSetDto MiddleField { get; set; } = new FieldSetDto();
        public FieldSetDto FarField { get; set; } = new FieldSetDto();
    }
}
