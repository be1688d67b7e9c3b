/*
 * Component for pooled objects that remembers the pool that handed it out. Each frame it sends
 * itself back once its timed lifetime runs out or it falls below y = -1000. Going back to a pool
 * clears the rigidbody's velocity. An object with no pool link is destroyed instead.
 */
using UnityEngine;

public class PanPoolable : MonoBehaviour {
    /// <summary>
    /// A value of zero or less turns off timed return.
    /// </summary>
    public float lifetime = -1f;
    float currentLifetime = -1f;
    [System.NonSerialized] PanPool poolLink;
    [System.NonSerialized] int poolListIndexo = -1;
    [SerializeField] public Rigidbody rigid;
    

    internal virtual void InitPoolable(int listIndex) {
        rigid = GetComponent<Rigidbody>();
        poolListIndexo = listIndex;
    }

    void Update() {
        bool needToReturn = false;
        // currentLifetime starts at -1, so an object that never got a positive lifetime skips the
        // countdown.
        if (currentLifetime > 0f) {
            currentLifetime -= Time.deltaTime;
            if (currentLifetime <= 0f) {
                needToReturn = true;
            }
        }
        

        if (transform.position.y < -1000f) {
            needToReturn = true;
        }

        if (needToReturn) {
            ReturnToPool();
        }
    }

    internal Rigidbody GetRigidbody() {
        return rigid;
    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    public void ReturnToPool() {
        if (poolLink != null) {
            poolLink.GetItemToPool(this);
            if (rigid) {
                rigid.velocity = Vector3.zero;
            }
        } else {
            Object.Destroy(gameObject);
        }

        
    }

    internal void GotOutOfPool(PanPool panPool) {
        poolLink = panPool;
        if(lifetime > 0f) {
            // Adds pelderen.Utils.Random(0f, 1f) on top of lifetime; the sum counts down in
            // seconds through Time.deltaTime.
            currentLifetime = lifetime + pelderen.Utils.Random(0f, 1f);
        }
    }

    internal int GetListIndex() {
        return poolListIndexo;
    }
}
