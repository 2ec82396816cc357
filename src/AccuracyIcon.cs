/*
 * Applies the given sprite to a spawned accuracy icon and starts its "Activate" animation.
 */
using UnityEngine;

public class AccuracyIcon : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    private Animator anim;

    void Awake() {
        TryGetComponent(out anim);
    }

    public void Init(Sprite sprite) {
        spriteRenderer.sprite = sprite;

        anim.SetTrigger("Activate");
    }

    private void Delete() => Destroy(gameObject);
}
