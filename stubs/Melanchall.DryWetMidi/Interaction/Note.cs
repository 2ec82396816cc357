// Stand-in for Melanchall.DryWetMidi.Interaction.Note (DryWetMidi package): a note-on paired with its note-off, times in ticks.
namespace Melanchall.DryWetMidi.Interaction
{
    public sealed class Note
    {
        internal Note(byte noteNumber, long time, long length)
        {
            NoteNumber = noteNumber;
            Time = time;
            Length = length;
        }

        /// <summary>Start, in ticks from the file's start.</summary>
        public long Time { get; }

        /// <summary>Ticks from the note-on to its note-off.</summary>
        public long Length { get; }

        public byte NoteNumber { get; }
    }
}
