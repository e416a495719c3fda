/// <summary>
/// SubPetData class 
/// </summary>
public class SubPetData
{
    /// <summary>
    /// ItemData Backup index
    /// </summary>
    public long petDataIndex = 0L;
    /// <summary>
    /// 펫 등급.
    /// </summary>
    public short petGrade = 0;

    /// <summary>
    /// Instantiates a new instance of the <see cref="SubPetData"/> class.
    /// </summary>
    public SubPetData() {}

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="SubPetData"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="SubPetData"/>.</returns>
    public override string ToString()
    {
        // Used for logging. For example, index 12 with grade 3 gives "SubPetData [petDataIndex:
        // 12, PetGrade: 3]".
        return string.Format("SubPetData [petDataIndex: {0}, PetGrade: {1}]", petDataIndex, petGrade);
    }
}
