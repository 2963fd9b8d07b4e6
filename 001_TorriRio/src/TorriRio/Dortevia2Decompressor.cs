/*
 * A decompressor with an empty Clean and a quality field that Initialization sets to 75.
 */
namespace PelneVex
{
    public partial class Dortevia2Decompressor : BicxDecompressor
	{
		#region memb
		int m_quality;
		#endregion

		public override void Clean()
		{
		}

		private void Initialization()
		{
			m_quality = 75;
		}
	}
}
