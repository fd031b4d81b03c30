/*
 * Loads one small chart through the BMS reader into the note list, then checks the notes, the long
 * note, the flow colour and the flow data, plus the reader's error code for a missing file. Each
 * test starts from Game.Fresh, so no statics carry over from an earlier test. The reader's Load
 * must succeed before the note list's Parse, which reads from that reader.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ChartTests
{
    /// <summary>
    /// Title, artist and BPM headers, then note lines; the assertions below pin what they make:
    /// four notes, exactly one of them long.
    /// </summary>
    const string Chart = "#TITLE Test Song\n#ARTIST Tester\n#BPM 120\n#00111:20101\n#00213:20001\n#00114:20600\n#00214:20006\n";

    [Fact]
    public void ChartLoadsIntoNotesOnTheirBarsSquaresAndTimes()
    {
        Game.Fresh();
        // The chart goes under the data folder's Resources/Music as a .txt file so that
        // Resources.Load finds it by the name without that extension.
        Directory.CreateDirectory(Path.Combine(Game.DataFolder, "Resources", "Music"));
        File.WriteAllText(Path.Combine(Game.DataFolder, "Resources", "Music", "test.bms.txt"), Chart);
        rsqBMSReader br = new rsqBMSReader();
        rsqNoteList nl = new rsqNoteList();

        // Load and Parse return a READER_PROCESS code as an int, and SUCCESS is compared after
        // casting.
        Assert.Equal((int)READER_PROCESS.SUCCESS, br.Load((TextAsset)Resources.Load("Music/test.bms")));
        Assert.Equal("Test Song", br.GetTitle());
        Assert.Equal(120f, br.GetInitBPM());
        Assert.Equal((int)READER_PROCESS.SUCCESS, nl.Parse(br));

        Assert.Equal(4, nl.GetNumNotes());
        rsqNoteData first = nl.GetNote(0), last = nl.GetNote(3);
        Assert.Equal((1, 0), (first.GetBar(), first.GetKey()));
        Assert.Equal((2, 2), (last.GetBar(), last.GetKey()));
        // The times come from the BPM; the first and last notes lie 3 s apart, compared to three
        // decimal places.
        Assert.Equal(3f, nl.GetNoteTime(last) - nl.GetNoteTime(first), 3);
        // The long note starts on bar 1 at key 3, and its end is given in total bars, 2.5.
        rsqNoteData longNote = Assert.Single(nl.GetNoteList(), n => n.GetNoteType() == NOTE_TYPE.LONG_NOTE);
        Assert.Equal((3, 1, 2.5), (longNote.GetKey(), longNote.GetBar(), longNote.GetTotalBar_End()));
    }

    // a chart without flow events gets the note list's own, 3 s apart: at an event's own time that event's colour holds
    [Fact]
    public void AtAFlowEventsOwnTimeTheFlowColourSettlesOnThatEvent()
    {
        Game.Fresh();
        rsqBMSReader br = new rsqBMSReader();
        rsqNoteList nl = new rsqNoteList();
        // Here the TextAsset is built straight from the text, with no file written.
        br.Load(new TextAsset(Chart));
        nl.Parse(br);

        nl.CalculateFlowColor(3f);
        int atEvent = nl.GetCurrentFlow__Color();
        nl.CalculateFlowColor(4f);
        Assert.Equal(atEvent, nl.GetCurrentFlow__Color());
    }

    // the background asks for the flow from the song's start, at the first event's own time; later times still follow the events
    [Fact]
    public void FlowAskedAtTheFirstEventsTimeStillFollowsTheLaterEvents()
    {
        Game.Fresh();
        rsqBMSReader br = new rsqBMSReader();
        rsqNoteList nl = new rsqNoteList();
        br.Load(new TextAsset(Chart));
        nl.Parse(br);
        (float, Vector3) flow = (nl.GetCurrentFlow__Data(1.5f), nl.GetCurrentFlow__Axis(1.5f));

        // InitNoteIndex rewinds the list's running index, and the queries at 0 move it forward
        // from the song's start; the answers at 1.5 s must still equal those taken before the
        // rewind.
        nl.InitNoteIndex();
        nl.GetCurrentFlow__Data(0f);
        nl.GetCurrentFlow__Axis(0f);
        Assert.Equal(flow, (nl.GetCurrentFlow__Data(1.5f), nl.GetCurrentFlow__Axis(1.5f)));
    }

    [Fact]
    public void MissingChartGivesTheReadersError()
    {
        Game.Fresh();
        // Game.Fresh has emptied the data folder, so this path names no file and Load returns 2.
        Assert.Equal(2, new rsqBMSReader().Load("Music/none", 0, 1));
    }
}
