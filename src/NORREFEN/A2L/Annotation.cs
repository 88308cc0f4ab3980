using System;

namespace NORREFEN.A2L
{
	/// <summary>
	/// Represents an Annotation.
	/// </summary>
	[System.Serializable()]
	public class Annotation : A2LObject, ICloneableA2LObject, System.ICloneable
	{
		#region fields

		private string mLabel;
		private string mOrigin;
		private string mText;

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>The label.</value>
		public string Label
		{
			get
			{
				return this.mLabel;
			}
			set
			{
				this.mLabel = value;
			}
		}

		/// <summary>
		/// Gets or sets the origin.
		/// </summary>
		/// <value>The origin.</value>
		public string Origin
		{
			get
			{
				return this.mOrigin;
			}
			set
			{
				this.mOrigin = value;
			}
		}

		/// <summary>
		/// Gets or sets the annotation text.
		/// </summary>
		/// <value>The annotation text.</value>
		public string Text
		{
			get
			{
				return this.mText;
			}
			set
			{
				this.mText = value;
			}
		}

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Annotation"/> class.
		/// </summary>
		public Annotation ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Annotation"/> class.
		/// </summary>
		/// <param name="annotationLabel">The annotation label.</param>
		public Annotation (string annotationLabel) : this()
		{
			this.mLabel = annotationLabel;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Annotation"/> class.
		/// </summary>
		/// <param name="annotationLabel">The annotation label.</param>
		/// <param name="annotationOrigin">The annotation origin.</param>
		public Annotation (string annotationLabel, string annotationOrigin) : this(annotationLabel)
		{
			this.mOrigin = annotationOrigin;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Annotation"/> class.
		/// </summary>
		/// <param name="annotationLabel">The annotation label.</param>
		/// <param name="annotationOrigin">The annotation origin.</param>
		/// <param name="annotationText">The annotation text.</param>
		public Annotation (string annotationLabel, string annotationOrigin, string annotationText) : this(annotationLabel, annotationOrigin)
		{
			this.mText = annotationText;
		}

		#endregion

		#region methods

		#region ICloneable implementation

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public Annotation Clone (Module module)
		{
			Annotation retValue = new Annotation();
			// FillClone is called first so that the module and the deleted flag are set before the
			// fields are copied.
			this.FillClone(retValue, module);

			retValue.mLabel = this.mLabel;
			retValue.mOrigin = this.mOrigin;
			retValue.mText = this.mText;

			return retValue;
		}

		object ICloneableA2LObject.Clone(Module module)
		{
			return this.Clone(module);
		}

		object System.ICloneable.Clone ()
		{
			// A plain ICloneable clone has no target module, so the copy is not attached to any
			// module.
			return this.Clone(null);
		}

		#endregion

		#endregion
	}
}
