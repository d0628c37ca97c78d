/*
 * Holds pools of particle systems, each created once from a prefab, and replays them round-robin
 * at a given position, colour and speed. Pools 0 to 3 serve the circle, triangle, square and gift
 * effects. Init runs on Start or when the game calls it first, and the guard makes repeat calls do
 * nothing.
 */
using UnityEngine;

public class ParticleManager:MonoBehaviour {

    [System.Serializable]
    public class ParticlePool {
        public int nb;
        public ParticleSystem prefab;
        ParticleSystem[] list;
        int index;
        bool init;
        public void Init() {
            if (init) return;
            init = true;
            list = new ParticleSystem[nb];
            for (int z = 0; z < nb; z++) {
                // Each pool creates nb instances up front, and Play reuses them instead of
                // creating new ones.
                list[z] = Instantiate<ParticleSystem>(prefab).GetComponent<ParticleSystem>();
            }
        }
        public void Play(Vector3 worldPos, Color color, float force) {
            ParticleSystem part = list[index];
            // The index wraps, so with nb 3 plays go to 0, 1, 2, 0 and the oldest effect is cut
            // off and restarted.
            index++;
            index = index % list.Length;
            // Stopping first lets a system that is still running restart at the new place.
            part.Stop();
            part.transform.position = worldPos;
            part.startColor = color;
            part.startSpeed = force;
            part.Play();
        }
    }

    private static ParticleManager instance;
    public ParticlePool[] particles;
    bool init;

    public static ParticleManager Instance {
        get {
            // Found by search on first use and cached afterwards.
            if (instance == null) instance = FindObjectOfType(typeof(ParticleManager)) as ParticleManager;
            return instance;
        }
    }

    public void Init() {
        if (init) return;
        init = true;
        for (int z = 0; z < particles.Length; z++) {
            particles[z].Init();
        }
    }

    void Start() {
        Init();
    }

    public void PlayCircle(Vector3 worldPos, Color color, float force) {
        particles[0].Play(worldPos, color, force);
    }

    public void PlayTriangle(Vector3 worldPos, Color color, float force) {
        particles[1].Play(worldPos, color, force);
    }

    public void PlaySquare(Vector3 worldPos, Color color, float force) {
        particles[2].Play(worldPos, color, force);
    }

    public void PlayGift(Vector3 worldPos, Color color, float force) {
        particles[3].Play(worldPos, color, force);
    }

}
