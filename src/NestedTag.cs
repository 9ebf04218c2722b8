/// <summary>
/// Marks a tree-XML element whose child elements are gathered into its same-named properties when
/// the element closes (see ExtXmlDBHandler). It has no members of its own.
/// </summary>
public interface NestedTag
{
}
