/*
 * Checks that a Packet written with MarkupOut(true) and read back with MarkupIn keeps numbers,
 * booleans, files, inner Packets and escaped text and writes the same lines again, and that every
 * getter answers its empty value for a name never set.
 */
using Library;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Packet rules that import and export rest on.
	/// </summary>
	public class PacketTests
	{
		[Fact]
		public void MarkupRoundTripAndEmptyNames()
		{
			Packet inner = new Packet();
			inner["Note"] = "a < b & \"c\" 'd'";
			Packet p = new Packet();
			p["Count"] = 12345678901L;
			p["Signed"] = true;
			p["File"] = new byte[] { 0, 255 };
			p["Inner"] = inner;
			Packet back = new Packet();
			back.MarkupIn(p.MarkupOut(true), "Packet");

			Assert.Equal(12345678901L, back.GetInt64("Count"));
			Assert.True(back.GetBoolean("Signed"));
			Assert.Equal(new byte[] { 0, 255 }, back.GetFile("File"));
			Assert.Equal("a < b & \"c\" 'd'", back.GetPacket("Inner").GetString("Note"));
			// This holds because Read keeps each attribute as text, which Lines writes out just as
			// it wrote the original values.
			Assert.Equal(p.MarkupOut(false), back.MarkupOut(false));

			Assert.False(back.TestValue("Missing"));
			Assert.Equal(string.Empty, back.GetString("Missing"));
			Assert.Equal(0, back.GetInt64("Missing"));
			Assert.False(back.GetBoolean("Missing"));
			Assert.Empty(back.GetFile("Missing"));
			Assert.Equal(string.Empty, back.GetPacket("Missing").MarkupOut(false));
		}
	}
}
