namespace DevExpress.UserSkins
{
	public class IxsaTec
	{
		/// <summary>
		/// Each read returns a new two-element array: display name, then its lowercase,
		/// period-terminated form.
		/// </summary>
		public string[] SkinInfo1
		{
			get
			{
				return new string[2]{"ObmeTor Black Standard", "obmetor black standard."};
			}
		}
		
		/// <summary>
		/// Same pattern as SkinInfo1.
		/// </summary>
		public string[] SkinInfo2
		{
			get
			{
				return new string[2]{"ObmeTor Black Error", "obmetor black error."};
			}
		}
	}
}
