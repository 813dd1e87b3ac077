/*
 * Plays a sprite-sheet animation by shifting the main texture's offset across a columns-by-rows
 * grid. It moves one cell every animationPeriod frames and stops while the level is paused. Unless
 * materialShared is set, it works on its own copy of the material and destroys that copy along
 * with itself.
 */
using UnityEngine;

class AnimateSpriteSheet : MonoBehaviour
{
    public int animationPeriod = 1;
    public int columns = 8;
    public int rows = 8;
    public bool randomStart = false;

    public bool materialShared = false;
    public Material targetMaterial;

    private int row;
    private int column;
    private bool isPaused;

    void Awake() {
        if (!materialShared) {
            // Reading renderer.material makes a per-object copy, so other users of the material
            // keep their own frame.
            targetMaterial = renderer.material;
        }
    }

    void OnEnable() {
        GameManager.OnLevelPaused += OnLevelPaused;
    }

    void OnDisable() {
        GameManager.OnLevelPaused -= OnLevelPaused;
    }

    void OnLevelPaused (bool isPaused, bool t) {
        this.isPaused = isPaused;
    }

    void Start() {
        targetMaterial.SetTextureScale("_MainTex", new Vector2(1.0f / columns, 1.0f / rows));
        if (randomStart) {
            column = MathUtility.NextRandom(0, columns);
            row = MathUtility.NextRandom(0, rows);
        }
    }

    void Update() {
        if (isPaused)
            return;
        if (Time.frameCount % animationPeriod != 0)
            return;
        Animate();
    }

    void OnDestroy() {
        if (!materialShared) {
            Object.DestroyImmediate(targetMaterial);
        }
    }

    void Animate() {
        // With 8 columns, column 7 wraps to 0 and the row advances, so the offset becomes (0, row
        // / 8).
        column = (column + 1) % columns;
        if (column == 0) {
            row = (row + 1) % rows;
        }

        float x = (float)column / columns;
        float y = (float)row / rows;

        targetMaterial.SetTextureOffset("_MainTex", new Vector2(x, y));
    }
}
