namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Data which are needed to create new instance of GearLookupSource.
	/// </summary>
	internal sealed class GearLookupSourceWizardData : WizardData
	{
		/// <summary>
		/// Create new set of data with values from existing object.
		/// </summary>
		/// <param name="gearLookupSource"> existing object which data will be imported to new object </param>
		/// <param name="be"> the BoxElement containing all the wizard objects</param>
		internal GearLookupSourceWizardData(GearLookupSource gearLookupSource, BoxElement be)
			: base(gearLookupSource, be)
		{
			// Edit mode copies the stored default char and a clone of the mapping table.
			if (IsEditMode())
			{
				DefaultOutput = gearLookupSource.OutDefault;
				MappingList = gearLookupSource.getBoxElement<Model.Signals.Transformations.GearLookupTable>().MappingList.Clone() as GearLookupItemList;
			}
			else
			{
				// Maps gears 1 to 6 to their digits '1' to '6'; only the first char of each string
				// is used, which is enough for one digit.
				for (int i = 1; i <= 6; i++)
				{
					MappingList.Add(new GearLookupItem(i, i.ToString()[0]));
				}

				// Gear 7 shows 'R' and gear 0 shows 'N'.
				MappingList.Add(new GearLookupItem(7, 'R'));
				MappingList.Add(new GearLookupItem(0, 'N'));
			}
		}

		// The char 'parsed' from ZLOGMI.XML:BoxWizardMemberObj=ColumnGear
		internal char DefaultOutput;
		internal GearLookupItemList MappingList = new GearLookupItemList();
	}
}
