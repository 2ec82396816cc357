/*
 * Test sender that pushes the serialized note array to the spawner 3 seconds after Start and every
 * 10 seconds after that; it can also be sent from the component's context menu. Each send replaces
 * any notes the spawner has not yet spawned.
 */
using System.Linq;
using UnityEngine;

public class SendNotes : MonoBehaviour
{
    [SerializeField] private MetronomeNoteSpawner noteSpawner;

    [SerializeField] private MetronomeNoteData[] notes;

    // Call this method via the context menu
    [ContextMenu("Send")]
    private void SendMusicNotes()
    {
        noteSpawner.ReceiveNotes(notes.ToList());
        
    }

    private void Start()
    {
        // InvokeRepeating looks the method up by name, so renaming SendMusicNotes stops the calls
        // without an error.
        InvokeRepeating("SendMusicNotes", 3f, 10f); 
    }
}
