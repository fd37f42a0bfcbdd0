/*
 * Loads a character prefab under this object by id and adjusts it once loaded: it flips it, mutes
 * particles, hands its Spine skeletons to the color controller and reads its animation queue
 * duration. Setting CharacterId to a positive value starts the load, and Start does this with
 * characterName parsed as an integer. An instance is first sought in the ObjectPool given to
 * SetObjectPool, so the pool must be set before the id; otherwise the base class's ChangeAsset
 * loads it. Empty undoes a load and resets the cached particle lists, alpha and duration.
 * EnableParticles toggles emission either at once or by saving and restoring emission rates.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterProxy : PrefabProxy
{
    public string characterName;
    public bool hideWorldSpaceParticles;
    public bool hideAllParticles;
    public bool ShouldFlip;
    public SpineColor colorController;
    public int CharacterId
    {
        get
        { return characterId; }
        set
        {
            // The field is stored before loading because CharacterAssetPath reads it. A value of
            // zero or below only stores the id and loads nothing, so it does not remove a loaded
            // character; Empty does that.
            characterId = value;
            if (characterId > 0)
            {
                if(!TryLoadFromPool())
                    Load();
            }
        }
    }

    // If animation is queued, this will return the duration from start to finish.
    public float AnimationDuration { get; private set; }

    // Save all emission rates to prevent restoration failure when character is added to scene before the its particles are fully loaded.
    List<float> savedEmissionRates = new List<float>();

    // Store reference to looping particles only. Some prefabs have an instance of a particle prefab that does not loop. We do not enable those under certain conditions.
    List<ParticleSystem> loopParticles = new List<ParticleSystem>();

    private int characterId;
    private ObjectPool objPool;
    private bool usingObjectPool;
    private GameObject pooledObject;

    private void Start()
    {
        if (!string.IsNullOrEmpty(characterName))
        {
            // int.Parse throws FormatException when characterName is not an integer.
            CharacterId = int.Parse(characterName);
        }
    }

    // assign the CharacterProxy to object pool
    // it does not create an instance of the object pool, will use the existing one if present
    public void SetObjectPool(ObjectPool pool)
    {
        objPool = pool;
    }

    private void Load()
    {
        // Keeps characterName in step with the id being loaded, so it matches what Start would
        // parse.
        characterName = characterId.ToString();
        ChangeAsset(CharacterAssetPath);
    }

    protected virtual string CharacterAssetPath
    {
        get { return AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Full, characterId); }
    }

    /// <summary>
    /// Returns true only when a pool is set and GetExisting yields an instance for this character's
    /// asset path. assetPath is recorded so DetachPoolObject hands the object back under the same
    /// key.
    /// </summary>
    private bool TryLoadFromPool()
    {
        if (objPool != null)
        {
            string _assetName = this.CharacterAssetPath;
            GameObject poolGameObject = objPool.GetExisting(_assetName);

            if (poolGameObject != null)
            {
                // assign the required values
                assetPath = _assetName;
                pooledObject = poolGameObject;
                pooledObject.SetActive(true);
                this.ProcessAsset(pooledObject, true);
                usingObjectPool = true;
                return true;
            }
        }
        return false;
    }

    public void Empty()
    {
        // Which teardown runs depends on how the current character was obtained: pooled instances
        // go back to the pool, and loaded children are destroyed.
        if (usingObjectPool)
            DetachPoolObject();
        else
            this.transform.DestroyChildren();

        characterId = 0;

        if (colorController != null)
            colorController.ClearSkeletonsList();

        Alpha = 1f;
        savedEmissionRates.Clear();
        loopParticles.Clear();
        // loadCompleted is reset so a later load is treated as fresh, and AnimationDuration -1
        // marks that no prefab is loaded.
        Clear();
        loadCompleted = false;
        AnimationDuration = -1;
    }

    private void DetachPoolObject()
    {
        if (pooledObject != null)
        {
            objPool.ReturnPooledObject(assetPath, pooledObject);
            pooledObject = null;
        }

        usingObjectPool = false;
    }

    protected override void OnPrefabLoaded(GameObject prefab)
    {
        if (prefab != null)
        {
            // A CharacterFlip component is preferred. Without one the prefab root is mirrored by
            // setting its scale to (-1, 1, 1), which overwrites any y or z scale it had.
            if (ShouldFlip)
            {
                CharacterFlip characterFlip = prefab.GetComponentInChildren<CharacterFlip>();

                if (characterFlip != null)
                    characterFlip.Flip();
                else
                    prefab.transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            ParticleSystem[] particles = prefab.GetComponentsInChildren<ParticleSystem>();

            foreach (ParticleSystem ps in particles)
            {
                // A system is hidden when hideAllParticles is set, or when it simulates in world
                // space and hideWorldSpaceParticles is set.
                if (hideAllParticles || (ps.simulationSpace == ParticleSystemSimulationSpace.World && hideWorldSpaceParticles))
                {
                    ps.enableEmission = false;
                    ps.Clear();
                }

                // Looping systems are recorded whether hidden or not, so that EnableParticles
                // changes the loop flag only on these.
                if (ps.loop)
                {
                    loopParticles.Add(ps);
                }
            }

            if (colorController != null)
            {
                SkeletonAnimation[] skeletonAnimations = prefab.GetComponentsInChildren<SkeletonAnimation>();
                // The list is cleared first so that skeletons of a previously loaded prefab are
                // not kept. Each new skeleton starts at the current Alpha.
                colorController.ClearSkeletonsList();

                foreach (SkeletonAnimation skeletonAnim in skeletonAnimations)
                {
                    skeletonAnim.skeleton.A = Alpha;
                    colorController.AddSkeleton(skeletonAnim);
                }

                colorController.Update();
            }

            SpineAnimationQueue animQueue = prefab.GetComponentInChildren<SpineAnimationQueue>();

            // A prefab without a SpineAnimationQueue reports 0, unlike the -1 that Empty sets.
            AnimationDuration = (animQueue == null) ? 0 : animQueue.GetAnimationQueueDuration();
        }
    }

    protected override void OnPrefabInstantiated()
    {
        BBUtils.ChangeChildrenLayer(gameObject);
    }

    public void EnableParticles(bool enable, bool isImmediate = true)
    {
        // Immediate mode switches enableEmission and clears live particles when disabling.
        if (isImmediate)
        {
            foreach (ParticleSystem ps in base.gameObject.GetComponentsInChildren<ParticleSystem>())
            {
                ps.enableEmission = enable;

                if (!enable)
                {
                    ps.Clear();
                }
            }
        }
        else
        {
            int index = 0;

            // Deferred mode matches systems to saved rates by their position in
            // GetComponentsInChildren order. Example: disabling with rates 10, 5 and 0 saves [10,
            // 5, 0] and zeroes all three; enabling later restores 10, 5 and 0 by index. Enabling
            // before any disable leaves the rates untouched because the list is empty.
            foreach (ParticleSystem ps in base.gameObject.GetComponentsInChildren<ParticleSystem>())
            {
                // This is assuming that during boot, we won't collect emission more than once, resulting in the default value being overwritten.
                if (enable)
                {
                    if (index < savedEmissionRates.Count)
                    {
                        ps.emissionRate = savedEmissionRates[index];
                    }
                }
                else
                {
                    if (index < savedEmissionRates.Count)
                    {
                        savedEmissionRates[index] = ps.emissionRate;
                    }
                    else
                    {
                        savedEmissionRates.Add(ps.emissionRate);
                    }

                    ps.emissionRate = 0;
                }

                if (loopParticles.Contains(ps))
                {
                    // Disabling also stops looping systems from repeating, and enabling turns
                    // their loop back on.
                    ps.loop = enable;
                }

                index++;
            }
        }
    }

    public float Alpha
    {
        get
        {
            // Without a color controller Alpha reads as 1 and writes are ignored; Color likewise
            // reads as white.
            return (colorController != null) ? colorController.color.a : 1f;
        }
        set
        {
            if (colorController != null)
            {
                colorController.color.a = value;
            }
        }
    }

    public Color Color
    {
        get
        {
            return (colorController != null) ? colorController.color : Color.white;
        }
        set
        {
            if (colorController != null)
            {
                colorController.color = value;
            }
        }
    }
}
