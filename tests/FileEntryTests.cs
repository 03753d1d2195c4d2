/*
 * Checks that a file entry, with its segments, rotation and play time, comes back whole after a
 * JSON round trip through an array of FileListModel. Also checks that null or unreadable text
 * loads as null.
 */
using System;
using System.Linq;
using VideoSegmentPlayer.Utilities;
using VideoSegmentPlayer.ViewModels;
using Xunit;

namespace VideoSegmentPlayer.Tests
{
    public class FileEntryTests
    {
        [Fact]
        public void EntryComesBackWholeThroughTheSavedLists()
        {
            var entry = new FileEntryViewModel(@"C:\Videos\Lesson.mp4") { VideoRotation = 90 };
            entry.Segments.Add(new SegmentViewModel { Name = "Intro", SegmentStart = TimeSpan.FromSeconds(3), SegmentEnd = TimeSpan.FromSeconds(12.5) });
            entry.Segments.Add(new SegmentViewModel { Name = "Drill", SegmentStart = TimeSpan.FromSeconds(40), SegmentEnd = TimeSpan.FromSeconds(75) });
            entry.Update(123.8);
            // Builds the shape the saved file lists take: an array of lists, each with its
            // identifier and its entry models.
            var lists = new[] { new FileListModel { Identifier = FileListViewModelIdentifier.Archived, Entries = new[] { entry.GetModel() } } };

            var json = JsonStringSerializer.SerializedToString(lists);
            var loaded = JsonStringSerializer.DeSerializeFromString<FileListModel[]>(json);
            // GetViewModel turns the loaded model back into a view model, so the test covers the
            // conversion both ways as well as the JSON.
            var back = FileEntryViewModel.GetViewModel(loaded.Single().Entries.Single());

            Assert.Equal(FileListViewModelIdentifier.Archived, loaded[0].Identifier);
            Assert.Equal(entry.FilePath, back.FilePath);
            Assert.Equal(entry.LastPlayedDateTime, back.LastPlayedDateTime);
            // Update was given 123.8; the test expects 123 back.
            Assert.Equal(123, back.LastPositionSeconds);
            Assert.Equal(90, back.VideoRotation);
            Assert.Equal(new[] { "Intro", "Drill" }, back.Segments.Select(i => i.Name));
            Assert.Equal(TimeSpan.FromSeconds(12.5), back.Segments[0].SegmentEnd);
            Assert.Equal(TimeSpan.FromSeconds(40), back.Segments[1].SegmentStart);
            // Segments read back from a saved list are expected not to be marked as new.
            Assert.All(back.Segments, i => Assert.False(i.NewSegment));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not json")]
        public void UnreadableTextGivesNull(string text)
        {
            // Null returns default before any parsing; "not json" makes the deserializer throw
            // JsonException, which is caught, so both give null.
            Assert.Null(JsonStringSerializer.DeSerializeFromString<FileListModel[]>(text));
        }
    }
}
