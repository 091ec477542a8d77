/*
 * Runs one gameplay level. On Start it finds the HUD widgets by name in the gameplay menu, then
 * instantiates the selected character, the level prefab and an enemy from Resources, and scatters
 * apples and orbs over the level's spawn points. Each frame in GamePlay, while the character is
 * grounded, it counts the clock down and turns a HUD arrow toward the nearest target; when the
 * clock reaches zero it pushes the failure menu. The public debit and credit methods change the
 * Animal's energy and magic values and update the sliders; once magic reaches 1, the arrow's only
 * target is the enemy. checkLevelCompleteStatus starts the win sequence, which freezes the player,
 * swaps the enemy for a copy of the player model, then records progress and unlocks the next
 * level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;


/// <summary>
/// MovementController reaches this object through Singleton&lt;LevelController&gt;.Instance to call
/// hasEnoughEnergy every frame.
/// </summary>
public class LevelController : Singleton<LevelController>
{
    public Level level;
    public BehaviourController animalStateController;

    private UISlider energySlider;
    private UISlider magicSlider;
    public float time;
    public UILabel timeLbl;
    /// <summary>
    /// Amount consumeEnergy passes to debitEnergy on each call, where it is divided by the animal's
    /// stamina before being taken from energy.
    /// </summary>
    public float staminaTuner;

    private Animal animal;

    private TweenFill energySliderTween;
    private TweenFill magicSliderTween;

    private bool levelEnded;
    /// <summary>
    /// Targets for the HUD arrow. SpawnMagic fills it with the chosen orb points,
    /// removeSpawnPointRef trims it, and resetNearestTarget replaces it with the enemy alone.
    /// </summary>
    private List<Transform> refSpawnPoints = new List<Transform>();
    private CharacterController characterController;
    private Transform arrow;
    /// <summary>
    /// Component-less scratch object, used only for its transform when aiming the arrow with
    /// LookAt.
    /// </summary>
    GameObject refArrow;
    GameObject enemy;
    public GameObject levelCompleteParticles;
    public float timeForParticles;
    private bool isGameEnd;
    /// <summary>
    /// Counts creditMagic calls; the not-enough-orbs message subtracts it from magicRequired.
    /// </summary>
    private int orbPicked;
    public GameObject particle;
    private int currentIndex;
    void Start()
    {
        InitializeObjects();
    }
    void Update()
    {
        if (animalStateController != null)
        {
            updateHud();
        }
    }

    /// <summary>
    /// Order matters: the HUD lookups come first because timeLbl is written once the level loads.
    /// Orbs are spawned last, so refSpawnPoints is filled before updateHud first aims the arrow.
    /// </summary>
    private void InitializeObjects()
    {
        refArrow = new GameObject();
        refArrow.name = "refArrow";
        GameObject _menu = Singleton<MenuManager>.Instance.transform.GetChild(0).gameObject;
        // Widgets are matched by name substring, and a later match overwrites an earlier one. The
        // sliders and timeLbl are dereferenced below, so the menu's first child must be the
        // gameplay menu that holds them.
        if (_menu.name.Contains("GamePlay"))
        {
            var children = _menu.GetComponentsInChildren(typeof(Transform));
            foreach (Transform item in children)
            {
                if (item.name.Contains("Time"))
                {
                    timeLbl = item.GetComponent<UILabel>();
                }
                if (item.name.Contains("Energy"))
                {
                    energySlider = item.GetComponent<UISlider>();
                }
                if (item.name.Contains("Magic"))
                {
                    magicSlider = item.GetComponent<UISlider>();
                }
                if (item.name.Contains("Arrow"))
                {
                    arrow = item;
                }
                if (item.name.Contains("OrbParticle"))
                {
                    particle = item.gameObject;
                }

            }
        }
        energySliderTween = energySlider.GetComponent<TweenFill>();
        magicSliderTween = magicSlider.GetComponent<TweenFill>();

        // The character prefab path comes from GameManager.selectedAnimalName; its
        // CharacterController's transform later serves as the player position for all distance
        // checks.
        GameObject player = (GameObject)Instantiate(Resources.Load("Characters/" + Singleton<GameManager>.Instance.selectedAnimalName));
        animalStateController = player.GetComponent<BehaviourController>();
        //get animal
        animal = player.GetComponent<Animal>();
        characterController = player.GetComponent<CharacterController>();
        player.transform.localScale = new Vector3(2.8f, 2.8f, 2.8f);

        GameObject levelObject = (GameObject)Instantiate(Resources.Load("Levels/" + Singleton<GameManager>.Instance.selectedLevel));
        level = levelObject.GetComponent<Level>();
        time = level.time;
        // getTime also subtracts one frame's RealTime.deltaTime, so the clock starts just under
        // level.time.
        timeLbl.text = getTime();
        player.transform.position = level.playerSpawnPoint.transform.position;

        // Only the first asset that LoadAll returns from the Enemies folder is used.
        enemy = (GameObject)Instantiate(Resources.LoadAll("Enemies")[0]);
        enemy.transform.position = level.enemySpawnPoint.transform.position;

        SpawnEnergy();
        SpawnMagic();
    }

    //on appllication focused
    public void OnApplicationFocus(bool isFocus)
    {
        // Losing focus opens the pause menu unless the game is already won, lost or paused, so no
        // second pause window is stacked.
        if (!isFocus)
        {
            if (Singleton<GameManager>.Instance.currentState != GameManager.GameState.GameSuccess &&
                Singleton<GameManager>.Instance.currentState != GameManager.GameState.GamePause &&
                Singleton<GameManager>.Instance.currentState != GameManager.GameState.GameFailure)
            {
                //Raise Paused Window
                Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.GamePause);
                Debug.Log("isPause");
            }
        }
        else
        {
            Debug.Log("NotisPause");
        }
    }
    void updateHud()
    {
        // The clock only advances inside getTime, so it stops outside GamePlay, while the
        // character is airborne, and once the win sequence sets isGameEnd.
        if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.GamePlay)
        {
            if (characterController.isGrounded && !isGameEnd)
            {
                // The cast truncates toward zero, so the label keeps updating until time drops to
                // -1; after that only the sound is stopped each frame.
                if ((int)time >= 0)
                {
                    timeLbl.text = getTime();
                    if (refSpawnPoints.Count > 0)
                    {
                        pointArrowToNearestTarget();
                    }
                }
                else
                {
                    SoundManager.Instance.StopAllRunningSFX();
                }
                // levelEnded limits the failure menu to one push; the test passes while time lies
                // between -1 and 1, because (int)0.4 is 0.
                if ((int)time == 0 && !levelEnded)
                {
                    levelEnded = true;
                    Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.GameFailure);
                }
            }
        }
    }

    /// <summary>
    /// The scratch object sits at the model child's position and looks at the nearest target. The
    /// difference between its Euler angles and the model's, with 100 degrees added to x, becomes
    /// the arrow's goal rotation, and each frame the arrow moves a tenth of the way toward it.
    /// </summary>
    private void pointArrowToNearestTarget()
    {
        Transform target = checkOrbToCollect(); //find a target closer to the player
        Transform animalTransform = characterController.transform.GetChild(1);
        refArrow.transform.position = animalTransform.transform.position;

        refArrow.transform.LookAt(checkOrbToCollect());
        // Example: a scratch yaw of 90 and a model yaw of 30 give a goal yaw of 60.
        Vector3 diff = refArrow.transform.rotation.eulerAngles - animalTransform.transform.rotation.eulerAngles;
        diff = new Vector3(diff.x + 100, diff.y, diff.z);
        Quaternion rot = Quaternion.identity;
        rot.eulerAngles = diff;
        
        //make your game object look in the right direction with a satisfying smoothing
        arrow.transform.localRotation = Quaternion.Lerp(arrow.transform.localRotation, rot, 0.1f);
    }

    #region Sliders
    /// <summary>
    /// Subtracts val divided by stamina and sets the slider directly, without a tween. For example,
    /// val 0.02 with stamina 2 lowers energy by 0.01.
    /// </summary>
    public void debitEnergy(float val)
    {
        animal.energy -= val / animal.stamina;
        energySlider.value = animal.energy;
    }
    /// <summary>
    /// Adds val/100 to energy, because the stamina factors cancel; for example, 20 adds 0.2. The
    /// slider tweens from its shown value, and sliderTweenEnd then copies the final slider value
    /// back into animal.energy.
    /// </summary>
    public void creditEnergy(int val)
    {
        particle.GetComponent<ParticleSystem>().startColor = Color.yellow;
        ShowParticle();
        animal.energy += val / 100f * animal.stamina / animal.stamina;
        setSlider(energySliderTween, energySlider.value, animal.energy);
    }
    /// <summary>
    /// Lowers magic by val divided by level.magicRequired and updates the slider directly.
    /// </summary>
    public void debitMagic(int val)
    {
        animal.magic -= val / level.magicRequired;
        magicSlider.value = animal.magic;
    }
    /// <summary>
    /// Magic counts in fractions of level.magicRequired, so 1 means the required amount is
    /// collected; at that point the arrow's targets are swapped for the enemy.
    /// </summary>
    public void creditMagic(int val)
    {
        animal.magic += val / level.magicRequired;
        particle.GetComponent<ParticleSystem>().startColor = Color.blue;
        ShowParticle();
        orbPicked ++;
        setSlider(magicSliderTween, magicSlider.value, animal.magic);
        if(animal.magic >= 1)
        {
            resetNearestTarget();
        }
    }
    #endregion

    public void consumeEnergy()
    {
        if (energySlider != null)
        {
            debitEnergy(staminaTuner);
        }
    }

    /// <summary>
    /// Always returns true, so energy never blocks MovementController's run branch.
    /// </summary>
    public bool hasEnoughEnergy()
    {
        return true;
    }
    /// <summary>
    /// Shows the pickup particle and replays its TweenPosition from the beginning, if it has one.
    /// The credit methods set its colour first: yellow for energy, blue for magic.
    /// </summary>
    public void ShowParticle()
    {
        particle.gameObject.SetActive(true);
        TweenPosition tp = particle.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.enabled = false;
            tp.ResetToBeginning();
            tp.PlayForward();
        }
    }
    public void HideParticle()
    {
        // Parks the particle at local (100, -100, 0) and rewinds its tween before hiding it.
        particle.transform.localPosition = new Vector3(100,-100,0);
        TweenPosition tp = particle.GetComponent<TweenPosition>();
        if (tp != null)
        {
            tp.enabled = false;
            tp.ResetToBeginning();
        }
        particle.gameObject.SetActive(false);
    }
    /// <summary>
    /// Advances the clock as well as formatting it: each call subtracts RealTime.deltaTime, so it
    /// is meant to run once per frame. Example: time 125.7 gives 5 seconds and 2 minutes, shown as
    /// 2:05. Minutes wrap at 60.
    /// </summary>
    public string getTime()
    {
        time -= RealTime.deltaTime;
        int seconds = (int)time % 60;
        int minutes = ((int)time / 60) % 60;

        return minutes + ":" + seconds.ToString("#,00");
    }


    /// <summary>
    /// Rewinds the tween before setting from and to, so each credit animates from the currently
    /// shown fill to the new value.
    /// </summary>
    private void setSlider(TweenFill slider, float from, float to)
    {
        slider.enabled = false;
        slider.ResetToBeginning();
        slider.from = from;
        slider.to = to;
        slider.PlayForward();
    }

    /// <summary>
    /// Only the energy slider is written back; magic keeps the value creditMagic computed.
    /// </summary>
    public void sliderTweenEnd(UISlider slider)
    {
        if (slider.name.Contains("Energy"))
        {
            animal.energy = slider.value;
        }
    }
    private void resetNearestTarget()
    {
        refSpawnPoints.Clear();
        refSpawnPoints.Add(enemy.transform);
    }

    /// <summary>
    /// Pops the not-enough-orbs message, but only while that message is the current state.
    /// </summary>
    public void resumeFromMessage()
    {
        if (Singleton<GameManager>.Instance.currentState == GameManager.GameState.GameMessage)
        {
            Singleton<MenuManager>.Instance.PopMenu();
        }
    }

    /// <summary>
    /// Completion is judged from the magic slider's value rather than animal.magic.
    /// </summary>
    public void checkLevelCompleteStatus()
    {
        //if condition is fulfilled 
        if (magicSlider.value >= 1f)
        { 
            // isGameEnd makes the win sequence run once and also stops the clock and arrow in
            // updateHud.
            if(!isGameEnd)
            {
                isGameEnd = true;
                // The particles appear at whichever object is found by the Enemy tag.
                levelCompleteParticles.transform.position = GameObject.FindGameObjectWithTag("Enemy").transform.position;
                levelCompleteParticles.SetActive(true);    
                StartCoroutine(WaitForParticleEnd(timeForParticles));
            }
           
        }
        else if (Singleton<GameManager>.Instance.currentState != GameManager.GameState.GameMessage)
        {
            Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.GameMessage);
            // Example: magicRequired 5 and orbPicked 3 report that 2 more are needed. menus[5]
            // must be the message menu, with its label as child 1.
            Singleton<MenuManager>.Instance.menus[5].transform.GetChild(1).GetComponent<UILabel>().text = "You don't have \n enough orbs,\n you need " + (level.magicRequired - orbPicked).ToString() + " more";
        }
    }

    /// <summary>
    /// Total delay is 1.5 × duration. For example, 2 means the partner is swapped after 1 s and the
    /// level completes after 3 s more.
    /// </summary>
    public IEnumerator WaitForParticleEnd(float duration)
    {
        // The arrow is hidden and player control is removed before the first wait, so the player
        // cannot move during the sequence.
        arrow.gameObject.SetActive(false);
        disableControls();
        //SpawnLover
        yield return new WaitForSeconds(duration / 2);
        GameObject enemyRef = GameObject.FindGameObjectWithTag("Enemy");
        enemyRef.SetActive(false);

        // The player's child at index 1, its model, is cloned at the enemy's position and rotation
        // and given the same 2.8 scale as the player.
        GameObject currentPlayer = GameObject.FindGameObjectWithTag("Player").transform.GetChild(1).gameObject;
        GameObject loverRefNew = Instantiate(currentPlayer, enemyRef.transform.position, enemyRef.transform.rotation) as GameObject;
        loverRefNew.transform.localScale = new Vector3(2.8f, 2.8f, 2.8f);
       
        yield return new WaitForSeconds(duration);
        levelCompleted();
    }

    /// <summary>
    /// Clears the walk and run animator flags before disabling BehaviourController, leaving the
    /// model idle, then turns off movement, the CharacterController and Animal.
    /// </summary>
    public void disableControls()
    {
        SoundManager.Instance.StopAllRunningSFX();
        animalStateController.animator.SetBool("isWalking", false);
        animalStateController.animator.SetBool("isRunning", false);
        animalStateController.enabled = false;
        characterController.enabled = false;
        characterController.gameObject.GetComponent<MovementController>().enabled = false;
        characterController.gameObject.GetComponent<Animal>().enabled = false;
    }

    public void levelCompleted()
    {
        // selectedLevel must look like "Level<n>". For "Level3", both splits give "3", and the
        // only lowercase 'l' is the last letter.
        string[] levelNum = Singleton<GameManager>.Instance.selectedLevel.Split(new string[] { "Level" }, StringSplitOptions.None);
        int levelNumber = Int32.Parse(levelNum[1]);
        UniversalAnalytics.LogEvent(Constants.GA_CATEGORY_TYPE_LEVELPROGRESSION, "Level Stats", "Stage "+levelNumber+" Completed", 0);
        
        SoundManager.Instance.PlaySFXClip((int)SoundManager.SoundClipName.Winner,false,1f);

        Singleton<MenuManager>.Instance.PushMenu(GameManager.GameState.GameSuccess);
        string[] str = Singleton<GameManager>.Instance.selectedLevel.Split('l');
        int nextLevel = Int32.Parse(str[1]) + 1;
        // PlayerPrefs.GetInt returns 0 when TotalLevels was never stored, so no positive level
        // number matches it and the unlock branch runs.
        int totalLevels = PlayerPrefs.GetInt("TotalLevels");
        // On the last level, for example Level3 with TotalLevels 3, the Next button is hidden and
        // Replay is moved to local x 0.
        if (totalLevels == Int32.Parse(str[1]))
        {
            GameObject successMenu = Singleton<MenuManager>.Instance.menus[4].gameObject;
            Debug.Log(successMenu.name);
            var children = successMenu.GetComponentsInChildren(typeof(Transform));
            foreach (var item in children)
            {
                Debug.Log(item.name);
                if (item.name.Contains("BtnReplay"))
                {
                    GameObject btnReplayObj = item.gameObject;
                    btnReplayObj.transform.localPosition = new Vector3(0f, btnReplayObj.transform.localPosition.y, btnReplayObj.transform.localPosition.z);
                }
                
                if (item.name.Contains("BtnNext"))
                {
                    GameObject btnNextObj = item.gameObject;

                    btnNextObj.SetActive(false);
                }
            }
        }
        else
        {

            // The next prefab, such as Level4 after Level3, is loaded only to read isLocked. A
            // locked level gets the value 1 stored under its name, unless a value already exists.
            GameObject nextLevelObject = (GameObject)Resources.Load("Levels/" + "Level" + nextLevel);
            Level levelScript = nextLevelObject.GetComponent<Level>();
            if (levelScript.isLocked)
            {
                if (!PlayerPrefs.HasKey("Level" + nextLevel))
                {
                    PlayerPrefs.SetInt("Level" + nextLevel, 1);
                }
            }
        }
    }

    #region Spawn Objects
    private void SpawnEnergy()
    {

        // Draws spawn points from a ShuffleBag and places an apple at each one, until the
        // truncated energyRequired is used up or the loop over the bag's Count ends, whichever
        // comes first.
        ShuffleBag<Transform> _energyPoints = new ShuffleBag<Transform>();
        foreach (Transform t in level.energySpawnPoints)
        {
            _energyPoints.Add(t);
        }
        int energyRequired = (int)level.energyRequired;
        for (int i = 0; i < _energyPoints.Count; i++)
        {
            if (energyRequired >= 1)
            {
                Transform randomPoint = _energyPoints.Next();
                GameObject energy = (GameObject)Instantiate(Resources.Load("Collectables/Apple", typeof(GameObject)));
                energy.transform.position = randomPoint.position;
                energyRequired--;
            }
        }

    }
    /// <summary>
    /// Works the same way with orbs and magicRequired, and also records each chosen point in
    /// refSpawnPoints to give the arrow its first targets.
    /// </summary>
    private void SpawnMagic()
    {
        ShuffleBag<Transform> _magicPoints = new ShuffleBag<Transform>();

        foreach (Transform t in level.magicSpawnPoints)
        {
            _magicPoints.Add(t);
        }
        int magicRequired = (int)level.magicRequired;
        for (int i = 0; i < _magicPoints.Count; i++)
        {
            if (magicRequired >= 1)
            {
                Transform randomPoint = _magicPoints.Next();
                GameObject magic = (GameObject)Instantiate(Resources.Load("Collectables/Enchanted Orb", typeof(GameObject)));
                magic.transform.position = randomPoint.position;
                refSpawnPoints.Add(randomPoint);
                magicRequired--;
            }
        }
    }
    /// <summary>
    /// Drops the target nearest the player by squared distance. First throws on an empty list, so
    /// at least one target must remain.
    /// </summary>
    public void removeSpawnPointRef()
    {
        var position = characterController.gameObject.transform.position;
        refSpawnPoints.Remove(refSpawnPoints.OrderBy(t => (position - t.position).sqrMagnitude).First());

    }
    #endregion

    /// <summary>
    /// Squared distance orders targets the same way as distance without a square root. Callers must
    /// keep the list non-empty, as updateHud does with its Count check.
    /// </summary>
    Transform checkOrbToCollect()
    {
        var position = characterController.gameObject.transform.position;
        //find the closest transform
        Transform closestTarget = refSpawnPoints.OrderBy(t => (position - t.position).sqrMagnitude).First();
        return closestTarget;
    }

}
