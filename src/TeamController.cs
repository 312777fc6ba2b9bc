/*
 * Builds and drives one side's squad, offense or defense, from a formation object. Start finds the
 * GameController, yields once, then spawns players from currentFormation's slots into the players
 * array, with stats from GameLoadSave for offense or from the settings container for defense.
 * Later, reset, hikeBall, endZoneRun, select/deselect, blockPass and getBallCarrier all work on
 * that array. reset pairs players[i] with formation slot i, so the spawn order must match the
 * formation order. The team named "Team1" faces 0 degrees and heads toward +100; any other team
 * faces 180 degrees and heads toward -100.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

// Handles the team of a player or an enemy AI
[System.Serializable]
public class TeamController : MonoBehaviour
{
    public GameController gameController;
    public SettingsContainer settingsContainer;
    public GameObject playerPrefab;
    public GameObject passingPrefab;
    /// <summary>
    /// Filled by generateOffense or generateDefense in formation-slot order; reset and hikeBall
    /// index it by that order.
    /// </summary>
    public Transform[] players;
    /// <summary>
    /// The same Material is assigned to every spawned player, so the texture set in Start shows on
    /// the whole team.
    /// </summary>
    public Material uniform;
    public Material endZone;
    public Transform currentFormation;
    /// <summary>
    /// Only read in Update; while true, formationReady is computed from the players' liningUp
    /// flags.
    /// </summary>
    private bool waitingForLineUp = false;
    private bool formationReady = false;
    private bool readyToPass = false; // Has player pressed attack on player with ball, now waiting on context sensorary pass buttons
    public TeamType side;

    public virtual System.Collections.IEnumerator Start()
    {
        // Looks the controller up by the scene object name "GameController"; if no object has that
        // name, Find returns null and the call throws here.
        gameController = (GameController)(GameObject.Find("GameController").GetComponent(typeof(GameController)));
        // Suspends the coroutine, so gameSettings is read on a later resumption rather than in the
        // same call as the lookup.
        yield return typeof(WaitForEndOfFrame);
        settingsContainer = gameController.gameSettings;
        // Without a settings container the uniform keeps its current texture, and generateDefense
        // skips its AI stats.
        if (settingsContainer)
            uniform.mainTexture = settingsContainer.getUniformTextures(side);

        if (side == TeamType.Offense)
            generateOffense();

        if (side == TeamType.Defense)
            generateDefense();
    }

    public virtual void Update()
    {
        // Watch for units to line up before Qb can snap
        if (waitingForLineUp == true)
        {
            // Starts true and turns false if any unit is still lining up. formationReady is only
            // ever set to true here and is never cleared by this method.
            bool allReady = true;
            for (int x = 0; x < players.Length; x++)
            {
                UnitController uc = (UnitController)players[x].GetComponent(typeof(UnitController));
                if (uc.liningUp == true)
                    allReady = false;
            }

            if (allReady == true)
                formationReady = true;
        }
    }

    // Spawn players and set ready line up
    public virtual void generateOffense()
    {
        // Slot i of the formation becomes player i; its transform sets the spawn position and
        // rotation, and its name sets the role.
        Transform[] formation = ((ObjectFormation)currentFormation.GetComponent(typeof(ObjectFormation))).getFormation();
        UnityScript.Lang.Array newPlayers = new UnityScript.Lang.Array();
        for (int x = 0; x < formation.Length; x++)
        {
            GameObject newPlayer = (GameObject)UnityEngine.Object.Instantiate(playerPrefab, formation[x].position, formation[x].rotation);
            // Parenting under the team lets reset find the team's ObjectExpMarker children with
            // GetComponentsInChildren.
            newPlayer.transform.parent = transform;
            UnitController unitController = (UnitController)newPlayer.GetComponent(typeof(UnitController));
            newPlayer.name = GameLoadSave.getName(x);
            // The slot index doubles as the id for the GameLoadSave name and stat lookups, so
            // reordering formation slots changes which saved player fills each slot.
            unitController.playerId = x;
            unitController.unitMesh.renderer.material = uniform;

            // Load settings
            UnitMover unitMover = (UnitMover)newPlayer.GetComponent(typeof(UnitMover));
            unitMover.strength = GameLoadSave.getStrength(unitController.playerId);
            unitMover.speed = GameLoadSave.getSpeed(unitController.playerId);
            unitMover.balance = GameLoadSave.getBalance(unitController.playerId);
            // Size follows strength, so it is set after the loaded strength is applied.
            unitController.setSize(unitMover.strength);

            string name = formation[x].name;
            if (name == "Lineman")
                unitController.playerType = PlayerType.Lineman;
            else if (name == "Center")
                unitController.playerType = PlayerType.Center;
            else if (name == "Quarterback")
            {
                unitController.playerType = PlayerType.Quarterback;
                // Each Quarterback slot also hands its transform to the GameController for pass
                // control.
                gameController.connectPassControl(newPlayer.transform);
            }
            else if (name == "Runningback")
                unitController.playerType = PlayerType.Runningback;
            else if (name == "TightEnd")
                unitController.playerType = PlayerType.TightEnd;
            else if (name == "WideReceiver")
                unitController.playerType = PlayerType.WideReceiver;
            else
            {
                // Any slot name not matched above falls back to Lineman and logs the unknown name.
                unitController.playerType = PlayerType.Lineman;
                print("Error: Back Type!" + formation[x].name);
            }
            newPlayers.Add(newPlayer.transform);
        }
        // Replaces the previous array outright; players spawned earlier stay in the scene but drop
        // out of this list.
        players = (Transform[])(newPlayers.ToBuiltin(typeof(Transform)));
    }

    public virtual void generateDefense()
    {
        Transform[] formation = ((ObjectFormation)currentFormation.GetComponent(typeof(ObjectFormation))).getFormation();
        UnityScript.Lang.Array newPlayers = new UnityScript.Lang.Array();
        // Incremented for every slot, even without settings, so AI entry n always belongs to
        // formation slot n.
        int AIcounter = 0;
        foreach (Transform position in formation)
        {
            GameObject newPlayer = (GameObject)UnityEngine.Object.Instantiate(playerPrefab, position.position, position.rotation);
            newPlayer.transform.parent = transform;
            newPlayer.transform.name = position.name;

            UnitController unitController = (UnitController)newPlayer.GetComponent(typeof(UnitController));

            UnitMover unitMover = (UnitMover)newPlayer.GetComponent(typeof(UnitMover));

            unitController.unitMesh.renderer.material = uniform;

            string name = position.name;
            if (name == "Lineman")
                unitController.playerType = PlayerType.Lineman;
            else if (name == "Cornerback")
                unitController.playerType = PlayerType.Cornerback;
            else if (name == "Linebacker")
                unitController.playerType = PlayerType.Linebacker;
            else if (name == "MiddleLinebacker")
                unitController.playerType = PlayerType.MiddleLinebacker;
            else if (name == "Safety")
                unitController.playerType = PlayerType.Safety;
            else
            {
                unitController.playerType = PlayerType.Lineman;
                print("Error: Back Type!" + position.name);
            }

            // Charge settingsContainer for AI stats, string and int counter
            if (settingsContainer)
            {
                newPlayer.name = settingsContainer.getAIName(AIcounter);
                // Applied before the stats, and only for defense; offense players keep whatever
                // base speed the prefab has.
                unitMover.setBaseSpeed(2);
                Vector3 AIStats = settingsContainer.getAIStats(AIcounter);
                // The stats vector packs strength, speed and balance in x, y and z; the int casts
                // truncate, so 3.9 becomes 3.
                unitMover.strength = (int)AIStats.x;
                unitMover.speed = (int)AIStats.y;
                unitMover.balance = (int)AIStats.z;
                unitController.setSize((int)AIStats.x);
            }
            AIcounter++;

            newPlayers.Add(newPlayer.transform);
        }

        players = (Transform[])(newPlayers.ToBuiltin(typeof(Transform)));
    }

    public virtual void endZoneRun()
    {
        // Every non-carrier gets a target; the ball carrier keeps its own movement.
        for (int x = 0; x < players.Length; x++)
        {
            UnitController unitController = (UnitController)players[x].GetComponent(typeof(UnitController));
            Vector2 workingPosition = default(Vector2);
            // Random.value lies in [0, 1], so each target x falls between 0 and 50, e.g. 0.3 gives
            // 15.
            workingPosition.x = UnityEngine.Random.value * 50;
            if (transform.name == "Team1")
                workingPosition.y = 100;
            else
                workingPosition.y = -100;
            if (!unitController.hasBall)
            {
                unitController.gotoPosition(workingPosition);
            }
        }
    }

    public virtual void reset()
    {
        ObjectFormation formationController;
        int count;
        UnitMover unitMover;
        UnitController unitController;
        Rigidbody playerBody;
        float rotation;
        UnitAnimator unitAnimator;
        PreSetPathController ppc;
        Vector2[] path;
        // Moves the formation to the ball's z (line of scrimmage) while keeping its own x and y,
        // so every slot read below is already shifted.
        Vector3 workingPosition = currentFormation.position;
        workingPosition.z = gameController.ball.position.z;
        currentFormation.position = workingPosition;
        formationController = (ObjectFormation)currentFormation.GetComponent(typeof(ObjectFormation));
        // Loops over the formation slots, so players needs at least as many entries as positions,
        // or the indexing throws.
        for (count = 0; count < formationController.positions.Length; count++)
        {
            unitMover = (UnitMover)players[count].GetComponent(typeof(UnitMover));
            // Clearing the chase and tackle targets stops units from continuing the last play's
            // pursuit.
            unitMover.chaseTarget = null;
            unitMover.tackleTarget = null;
            unitController = (UnitController)players[count].GetComponent(typeof(UnitController));
            unitController.reset();
            playerBody = (Rigidbody)players[count].GetComponent(typeof(Rigidbody));
            // Making the body non-kinematic and zeroing its velocity removes carried-over motion
            // before the position is snapped.
            playerBody.isKinematic = false;
            playerBody.velocity = Vector3.zero;
            Vector3 playerPosition = players[count].position;
            playerPosition.x = formationController.positions[count].position.x;
            // Takes x and z from the slot and puts every player just above the ground at height
            // 0.1.
            playerPosition.y = 0.1f;
            playerPosition.z = formationController.positions[count].position.z;
            players[count].position = playerPosition;
            if (transform.name == "Team1")
                rotation = 0;
            else
                rotation = 180;
            // Runs as a coroutine on the unit itself, so the turn may finish over later frames
            // rather than at once.
            unitController.StartCoroutine(unitController.setRotation(rotation));
            unitAnimator = (UnitAnimator)players[count].GetComponent(typeof(UnitAnimator));
            unitAnimator.reset();
            // Only the Lineman and Center slots take a stance; the check uses the slot's name, not
            // the unit's playerType.
            if (formationController.positions[count].name == "Lineman" || formationController.positions[count].name == "Center")
                unitController.setStance();
            // Add player blocking get-set-go path
            UnitPathController unitPathController = (UnitPathController)players[count].GetComponent(typeof(UnitPathController));
            // Clears the old path first so a slot without a preset path does not keep last play's
            // line.
            unitPathController.clearPath();
            ppc = (PreSetPathController)formationController.positions[count].GetComponent(typeof(PreSetPathController));
            if (ppc)
            {
                path = ppc.getPath();
                // A slot with a PreSetPathController gives the unit its scripted route and draws
                // it; other units get no path here.
                unitMover.setPath(path, true);
                unitPathController.drawLine(path);
            }
        }

        // Clear exp markers
        Component[] expMarkers = GetComponentsInChildren(typeof(ObjectExpMarker));
        // Removes markers left under any team child from the previous play.
        foreach (ObjectExpMarker marker in expMarkers)
            marker.killMarker();
    }

    public virtual void hikeBall(Transform ball)
    {
        ObjectBall objectBall = (ObjectBall)ball.GetComponent(typeof(ObjectBall));
        // The first spawned player, whichever slot the formation lists first, is the one the ball
        // is handed to.
        objectBall.hiked(players[0]);
    }

    // Shows pass receivers when the ball carrier is selected, hides them again otherwise
    public virtual void select(Transform selectedPlayer)
    {
        // Only for now for Team 1
        if (transform.name != "Team1")
            return;
        // Selecting a non-carrier while readyToPass is false changes nothing.
        UnitController unitController = (UnitController)selectedPlayer.GetComponent(typeof(UnitController));
        // Handle receiver controls
        if (unitController.hasBall == true)
        {
            // First step of passing: selecting the carrier pauses time and shows receiver markers
            // on every teammate, the carrier included.
            readyToPass = true;
            gameController.pauseTime();
            for (int count = 0; count < players.Length; count++)
            {
                unitController = (UnitController)players[count].GetComponent(typeof(UnitController));
                unitController.showReceiver();
            }
        }
        else if (readyToPass == true)
        {
            // Second selection: resumes time, hides the markers and clears the pending pass.
            gameController.resumeTime();
            for (int count = 0; count < players.Length; count++)
            {
                unitController = (UnitController)players[count].GetComponent(typeof(UnitController));
                unitController.hideReceiver();
            }
            unitController = (UnitController)players[0].GetComponent(typeof(UnitController));
            readyToPass = false;
        }
    }

    // Handle receiver controls
    public virtual void deselect()
    {
        UnitController unitController = null;
        // Unlike select, this resumes time and hides markers even if no pass was pending, and it
        // runs for any team name.
        gameController.resumeTime();
        for (int count = 0; count < players.Length; count++)
        {
            unitController = (UnitController)players[count].GetComponent(typeof(UnitController));
            unitController.hideReceiver();
        }
        readyToPass = false;
    }

    // Players can block passes
    public virtual void blockPass(Transform passer)
    {
        UnitController unitController = null;
        for (int count = 0; count < players.Length; count++)
        {
            // Compares squared distances to avoid a square root: 6.5 is about 2.55 units, so a
            // player 2 units away (4 < 6.5) jumps and one 3 units away (9) does not.
            float distancePass = (passer.position - players[count].position).sqrMagnitude;
            if (distancePass < 6.5f)
            {
                unitController = (UnitController)players[count].GetComponent(typeof(UnitController));
                unitController.jump();
            }
        }
    }

    public virtual Transform getBallCarrier()
    {
        // Stays null when no one has the ball. If several players report hasBall, the last one in
        // the array wins.
        Transform ballCarrier = null;
        for (int count = 0; count < players.Length; count++)
            if (((UnitController)players[count].GetComponent(typeof(UnitController))).hasBall == true)
                ballCarrier = players[count];

        return ballCarrier;
    }
}
