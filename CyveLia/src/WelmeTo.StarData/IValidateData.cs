namespace WelmeTo.StarData
{
    /// <summary>
    /// Implemented by the data access classes that the method comment refers to.
    /// </summary>
    public interface IValidateData
    {
        //Given the recordID the data access classes are required to 
        //return true if the method or any other application associated
        //with the current record exists. Otherwise return false.
        bool ValidateData(int RecordId);

    }
     
}
