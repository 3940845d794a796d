/*
 * Checks the XML reader on a small inline document and the language manager on the game's text
 * file.
 */
using UnityEngine;
using Xunit;

public class TextFilesTests : SceneTest
{
	[Fact]
	public void ReaderGivesEveryTagInOrderWithAttributesTextParentAndDepth()
	{
		// The sample has attributes, a self-closing tag and a tag nested one level deeper.
		XMLTag[] tags = XMLReader.Read("<?xml version=\"1.0\"?>\n<Texts lang=\"en\">\n\t<Text id=\"7\" size=\"2\">Hello</Text>\n\t<Break/>\n\t<Group><Text id=\"8\">Deep</Text></Group>\n</Texts>");

		Assert.Equal(new[] { "Texts", "Text", "Break", "Group", "Text" }, System.Array.ConvertAll(tags, t => t.Name));
		Assert.Equal("en", tags[0].Attributes[0].Value);
		Assert.Equal("id", tags[1].Attributes[0].Name);
		Assert.Equal("7", tags[1].Attributes[0].Value);
		Assert.Equal("2", tags[1].Attributes[1].Value);
		Assert.Equal("Hello", tags[1].Element);
		Assert.Same(tags[0], tags[2].Parent);
		// ParentLevel counts depth: 1 directly under the root, 2 under Group.
		Assert.Equal(1, tags[2].ParentLevel);
		Assert.Same(tags[3], tags[4].Parent);
		Assert.Equal(2, tags[4].ParentLevel);
		// Children holds direct children only, so the nested Text is not in the root's list.
		Assert.Equal(new[] { tags[1], tags[2], tags[3] }, tags[0].Children);
	}

	[Fact]
	public void LanguageManagerReadsTheTextFile()
	{
		Launch();
		LanguageManager lm = LanguageManager.Instance;

		Assert.Equal("Login", lm.GetText((int)ETEXT_TAG.LOGIN).Text);
		Assert.Contains("\n", lm.GetText((int)ETEXT_TAG.LOGIN_TO_COMPARE).Text);
		// An unknown id gives an empty text.
		Assert.Equal(string.Empty, lm.GetText(999).Text);
	}
}
