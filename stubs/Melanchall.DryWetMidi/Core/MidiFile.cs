// Stand-in for Melanchall.DryWetMidi.Core.MidiFile (DryWetMidi package): reads a standard MIDI file through NAudio.Midi.
using System.IO;

namespace Melanchall.DryWetMidi.Core
{
    public sealed class MidiFile
    {
        internal readonly NAudio.Midi.MidiFile source;

        private MidiFile(NAudio.Midi.MidiFile source)
        {
            this.source = source;
            // Always ticks per quarter note here, whereas DryWetMidi also reads SMPTE division.
            TimeDivision = new TicksPerQuarterNoteTimeDivision((short)source.DeltaTicksPerQuarterNote);
        }

        public TimeDivision TimeDivision { get; }

        public static MidiFile Read(Stream stream)
        {
            return new MidiFile(new NAudio.Midi.MidiFile(stream, false));
        }
    }
}
