// Stand-in for Melanchall.DryWetMidi.Core.TimeDivision and TicksPerQuarterNoteTimeDivision (DryWetMidi package): the header's time division.
namespace Melanchall.DryWetMidi.Core
{
    public abstract class TimeDivision
    {
    }

    public sealed class TicksPerQuarterNoteTimeDivision : TimeDivision
    {
        internal TicksPerQuarterNoteTimeDivision(short ticksPerQuarterNote)
        {
            TicksPerQuarterNote = ticksPerQuarterNote;
        }

        public short TicksPerQuarterNote { get; }
    }
}
