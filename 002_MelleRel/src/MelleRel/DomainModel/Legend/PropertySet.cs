/*
 * Named value on a legend entry; the copy gets its own ValueAdapter, so editing one copy's value
 * leaves the other as is.
 */
namespace MelleRel.DomainModel.Legend
{
	public class PropertySet
	{
		public PropertySet()
		{
		}

		public PropertySet(PropertySet copyBase)
		{
			this.Name = copyBase.Name;
			this.ValueDefinition = new ValueAdapter(copyBase.ValueDefinition);
		}

		public string Name { get; set; }

		public ValueAdapter ValueDefinition { get; set; }
	}
}
