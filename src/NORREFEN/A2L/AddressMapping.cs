using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Represents an AddressMapping.
	/// </summary>
	[System.Serializable()]
	public class AddressMapping : A2LObject
	{
		#region fields

		private int mOriginAddress;
		private int mMappingAddress;
		private int mLength;

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the origin address.
		/// </summary>
		/// <value>The origin address.</value>
		public int OriginAddress
		{
			get
			{
				return this.mOriginAddress;
			}
			set
			{
				this.mOriginAddress = value;
			}
		}

		/// <summary>
		/// Gets or sets the mapping address.
		/// </summary>
		/// <value>The mapping address.</value>
		public int MappingAddress
		{
			get
			{
				return this.mMappingAddress;
			}
			set
			{
				this.mMappingAddress = value;
			}
		}

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>The length.</value>
		public int Length
		{
			get
			{
				return this.mLength;
			}
			set
			{
				this.mLength = value;
			}
		}

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AddressMapping"/> class.
		/// </summary>
		public AddressMapping ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddressMapping"/> class.
		/// </summary>
		/// <param name="originAddress">The origin address.</param>
		public AddressMapping (int originAddress) : this()
		{
			this.mOriginAddress = originAddress;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddressMapping"/> class.
		/// </summary>
		/// <param name="originAddress">The origin address.</param>
		/// <param name="mappingAddress">The mapping address.</param>
		public AddressMapping (int originAddress, int mappingAddress) : this(originAddress)
		{
			this.mMappingAddress = mappingAddress;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddressMapping"/> class.
		/// </summary>
		/// <param name="originAddress">The origin address.</param>
		/// <param name="mappingAddress">The mapping address.</param>
		/// <param name="length">The length.</param>
		public AddressMapping (int originAddress, int mappingAddress, int length) : this(originAddress, mappingAddress)
		{
			this.mLength = length;
		}

		#endregion
	}
}
