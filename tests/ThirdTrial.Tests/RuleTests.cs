/*
 * Tests the id counters and the forum's tag conversion directly, without a server; the constructor
 * only prepares the working folder.
 */
using MyWebServerNS;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>Rules the jobs rest on: the base-26 ids and the forum's message tags.</summary>
	public class RuleTests
	{
		public RuleTests()
		{
			WorkingFolder.Create();
		}

		[Fact]
		public void IdsCountInBase26WithTheLastLetterFastest()
		{
			// Each step sets the last id and expects the next one: empty gives 'a', 'az' carries
			// into 'ba', and 'zz' grows to 'aaa'. Log ids and topic ids follow the same rule.
			foreach (string[] step in new[] { new[] { "", "a" }, new[] { "az", "ba" }, new[] { "zz", "aaa" } })
			{
				CLogKeeper.TheInstance.SetLogID(step[0]);
				Assert.Equal(step[1], CLogKeeper.TheInstance.NewLog("n", "ip", "t").sEventID);
				CTopicKeeper.TheInstance.sLastTopicID = step[0];
				Assert.Equal(step[1], CTopicKeeper.TheInstance.NewTopic("t", "d", null, null).sID);
			}
		}

		[Fact]
		public void MessageTagsBecomeLinksAndPicturesAndScriptLinksAreDropped()
		{
			MyWebboardProgram forum = new MyWebboardProgram();
			Assert.Equal("see <a href=\"/upload/a0.txt\">a.txt</a>!", forum.ConvertHTTP("see [url=/upload/a0.txt]a.txt[/url]!"));
			Assert.Equal("<img alt=\"/upload/forum/p0.png\" src=\"/upload/forum/p0.png\">",
				forum.ConvertHTTP("[img]/upload/forum/p0.png[/img]"));
			// A url tag whose target is a javascript: link keeps its text, but the link points to
			// '#'.
			Assert.Equal("<a href=\"#\">click</a>", forum.ConvertHTTP("[url=javascript:alert(1)]click[/url]"));
			// A bare http URL in plain text becomes a link with the URL as its text.
			Assert.Equal("go <a href=\"http://example.com/\">http://example.com/</a> now",
				forum.ConvertHTTP("go http://example.com/ now"));
		}
	}
}
