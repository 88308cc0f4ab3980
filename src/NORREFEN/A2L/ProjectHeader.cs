/*
 * Holds a comment, version and project number; the constructors chain so each adds one argument,
 * and any not given stays null.
 */
using System;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class ProjectHeader : A2LObject
		{
		#region F I E L D S

		string mComment;
		string mVersion;
		string mProjectNumber;

		#endregion

		#region P R O P E R T I E S

		public string Comment
			{
			get { return this.mComment; }
			set { this.mComment = value; }
			}

		public string Version
			{
			get { return this.mVersion; }
			set { this.mVersion = value; }
			}

		public string ProjectNumber
			{
			get { return this.mProjectNumber; }
			set { this.mProjectNumber = value; }
			}

		#endregion

		#region C O N S T R U C T O R S

		public ProjectHeader ()
			:
			base ()
			{
			}

		public ProjectHeader (string comment)
			:
			this ()
			{
			this.mComment = comment;
			}

		public ProjectHeader (string comment, string version)
			:
			this (comment)
			{
			this.mVersion = version;
			}

		/// <summary>
		/// Calls the two-argument constructor, which calls the one-argument one, so all three
		/// fields are set here.
		/// </summary>
		public ProjectHeader (string comment, string version, string projectNumber)
			:
			this (comment, version)
			{
			this.mProjectNumber = projectNumber;
			}

		#endregion
		}
	}
