namespace SylaNex.ThreeM.Model.Mappings
{
	/// <summary>
	/// Unknown is first, so it is the default value of the type.
	/// </summary>
	public enum 
        ReconstructionType{Unknown, Healthy, BiteSplint}

    public enum 
        Rules{Rule1, Rule2, Rule3}
}
