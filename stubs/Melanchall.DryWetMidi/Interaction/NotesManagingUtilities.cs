// Stand-in for Melanchall.DryWetMidi.Interaction.NotesManagingUtilities (DryWetMidi package): GetNotes, built on NAudio.Midi's events.
using System.Collections.Generic;
using System.Linq;
using Melanchall.DryWetMidi.Core;
using NAudio.Midi;
using MidiFile = Melanchall.DryWetMidi.Core.MidiFile;

namespace Melanchall.DryWetMidi.Interaction
{
    public static class NotesManagingUtilities
    {
        /// <summary>
        /// The notes of every track, by start time. Each note-off (or note-on of velocity 0) ends the earliest open note-on
        /// of the same channel and number; note-ons never ended are not notes.
        /// </summary>
        public static ICollection<Note> GetNotes(this MidiFile file)
        {
            List<Note> notes = new List<Note>();
            MidiEventCollection events = file.source.Events;
            for (int track = 0; track < events.Tracks; track++)
            {
                Dictionary<(int, int), Queue<long>> open = new Dictionary<(int, int), Queue<long>>();
                foreach (MidiEvent midiEvent in events[track])
                {
                    if (!(midiEvent is NoteEvent noteEvent)) continue;
                    (int, int) key = (noteEvent.Channel, noteEvent.NoteNumber);
                    if (MidiEvent.IsNoteOn(noteEvent))
                    {
                        if (!open.TryGetValue(key, out Queue<long> starts)) open[key] = starts = new Queue<long>();
                        starts.Enqueue(noteEvent.AbsoluteTime);
                    }
                    else if (MidiEvent.IsNoteOff(noteEvent) && open.TryGetValue(key, out Queue<long> starts) && starts.Count > 0)
                    {
                        long start = starts.Dequeue();
                        notes.Add(new Note((byte)noteEvent.NoteNumber, start, noteEvent.AbsoluteTime - start));
                    }
                }
            }
            return notes.OrderBy(n => n.Time).ToList();
        }
    }
}
