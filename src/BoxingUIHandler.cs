/*
 * Routes taps in the boxing game's UI to game actions. OnHandleAction receives the tapped
 * element's name, and a large switch maps each name to one of four outcomes: a panel change on the
 * BoxingUIEpic singleton (Assist, Retire, Usurp, Suppress), a command run through the Commander
 * singleton, a scene load behind a fade, or an analytics call. Update maps the hardware back key
 * onto the same actions, choosing by loaded level, game timer state, time scale and which panel
 * holds the screen. Shortage and shop flows travel as events: energy and store events posted here
 * come back through the handlers registered in Start, which turn them into CurrencyEvents and
 * finally open the bucks or coins store in Show. Persistent flags in BoxingPref gate one-time
 * tutorial and guide steps.
 */
using System;
using Jalrinor;
using Jalrinor.Achievements;
using Jalrinor.Boxing;
using Jalrinor.Boxing.Stores;
using Jalrinor.Events;
using Jalrinor.Excel.Json;
using Jalrinor.Feedback;
using Jalrinor.Plugins;
using Jalrinor.Scenes;
using Jalrinor.Stores;
using Jalrinor.UI;
using Jalrinor.Util;
using UnityEngine;

/// <summary>
/// The only per-instance state is the back-key debounce time and the purchase switch; all game data
/// lives in singletons such as BoxingPref, BoxingSqlite, BoxingStore and BoxingUIEpic, so several
/// handlers would share and change the same values.
/// </summary>
public class BoxingUIHandler : UIHandler
{
    // Currency type of event.
    public enum Currency
    {
        Bucks,
        Coins
    }

    // Currency event.
    public class CurrencyEvent : IEvent
    {
        public Currency currency;
        public string value;
    }
    
    // Energy event.
    public class EnergyEvent : IEvent
    {
        public const string UPDATE = "update";
        public const string NOT = "not";
        public string type;
        
        public EnergyEvent(string type)
        {
            this.type = type;
        }
    }

    /// <summary>
    /// Realtime seconds of the last accepted back-key press, used by Update to drop presses that
    /// come within 0.6 s of it. It starts at 0, so the first press counts once the app has run for
    /// more than 0.6 s.
    /// </summary>
    private float backKeyTime;
    /// <summary>
    /// When true, Buy credits the currency locally and plays the currency animation instead of
    /// starting a platform purchase. As declared it is false and is never assigned here.
    /// </summary>
    private bool debugPurchase = false;
    
    #region Mono.
    
    /// <summary>
    /// Subscribes the four handlers with the EventManager singleton. They receive events posted
    /// from this class as well as from anywhere else that posts the same types.
    /// </summary>
    private void Start()
    {
        // The achievement handler is registered here like the other three, and OnDestroy removes
        // it in the same way.
        EventManager.GetInstance().Register<AbsAchievementEvent>(OnAchievementEvent);
        EventManager.GetInstance().Register<StoreEvent>(OnStoreEvent);
        EventManager.GetInstance().Register<CurrencyEvent>(OnCurrencyEvent);
        EventManager.GetInstance().Register<EnergyEvent>(OnEnergyEvent);
    }

    /// <summary>
    /// Removes the same four subscriptions. The Register and Unregister pairs must stay matched, so
    /// the singleton stops calling into this component once it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.GetInstance().Unregister<AbsAchievementEvent>(OnAchievementEvent);
        EventManager.GetInstance().Unregister<StoreEvent>(OnStoreEvent);
        EventManager.GetInstance().Unregister<CurrencyEvent>(OnCurrencyEvent);
        EventManager.GetInstance().Unregister<EnergyEvent>(OnEnergyEvent);
    }
    
    #endregion Mono.

    /// <summary>
    /// Dispatches on uiEvent.name only; uiAction and actionValue are not read. Returns true when
    /// the chosen case set the flag. Names with no case return false, and so do cases that leave
    /// the flag unset. Several cases check the current potentate, the panel holding the screen, so
    /// the same button name can be ignored outside its screen.
    /// </summary>
    protected override bool OnHandleAction(UIAction uiAction, string actionValue, Jalrinor.UI.UIEvent uiEvent)
    {
        bool isActionHandled = false;
        
        string uiName = uiEvent.name;
        // Grouped case labels send several element names, such as an arrow and its background or a
        // frame and its icon, to one action.
        switch (uiName)
        {
            case "btn_mm_achieve":
                // Assist and Retire come in pairs for popup panels: the btn_ name opens the panel
                // and the matching close_ name closes the same CharacterName.
                Assist(BoxingUIEpic.CharacterName.Achieve);
                
                isActionHandled = true;
                break;

            case "close_achievement":
                Retire(BoxingUIEpic.CharacterName.Achieve);
                
                isActionHandled = true;
                break;
            
            case "btn_mm_limited":
                Assist(BoxingUIEpic.CharacterName.Limited);
                
                FlurryLogger.LimitedOffer_Open(FlurryLoggerUtils.GetInstance().LimitedTimeLeft(), "Lobby");
                
                isActionHandled = true;
                break;
            
            case "close_limited":
                Retire(BoxingUIEpic.CharacterName.Limited);
                isActionHandled = true;
                break;
			
			case "btn_ltobuy":
                // LTOffer.Get() is evaluated at tap time, so LimitedBuy receives whatever offer is
                // current at that moment.
                Execute(new LimitedBuy(LTOffer.Get()));
			    isActionHandled = true;
			    break;

            case "btn_quit_yes":
                // Each quit button closes the QuitGame panel with a different
                // QuitGameCharc.RetireType as the retire info, so the panel can tell Yes,
                // MoreGames and No apart.
                Retire(BoxingUIEpic.CharacterName.QuitGame, QuitGameCharc.RetireType.Yes);
                break;
            
            case "btn_quit_moregames":
                Retire(BoxingUIEpic.CharacterName.QuitGame, QuitGameCharc.RetireType.MoreGames);
                break;

            case "btn_quit_no":
                Retire(BoxingUIEpic.CharacterName.QuitGame, QuitGameCharc.RetireType.No);
                break;
            
            case "btn_mm_career":
                // Acts only while MainMenu is the potentate. Taps that arrive while another panel
                // holds the screen fall through with the flag still false. Calling Equals on the
                // constant rather than on potentate.Name keeps a null Name from throwing.
                if (BoxingUIEpic.GetInstance().potentate != null && BoxingUIEpic.CharacterName.MainMenu.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                {
                    // Usurp is used for the career map, as for other full screens, rather than
                    // Assist.
                    Usurp(BoxingUIEpic.CharacterName.CareerMap);
                    
                    isActionHandled = true;
                    
                    FlurryLogger.Career_Enter();
                }
                break;

            case "btn_mm_quickplay":
            case "btn_mm_profile":
            case "btn_mm_gym":
                // The same MainMenu guard as the career button covers all three scene buttons, so
                // none of them can start a load while another panel holds the screen.
                if (BoxingUIEpic.GetInstance().potentate != null && BoxingUIEpic.CharacterName.MainMenu.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                {
                    // These two locals are fetched once for the inner switch. The fade callbacks
                    // below capture sceneManager and use it when they fire.
                    SceneManager sceneManager = SceneManager.GetInstance();

                    BoxingSqlite boxingSqlite = BoxingSqlite.GetInstance();

                    switch (uiName)
                    {
                        case "btn_mm_quickplay":
                            
                            //Execute boxing scene.
                            BoxingSelectBoxerParam sceneParam = new BoxingSelectBoxerParam();
                            // Parameters are stored under the target scene's name before the fade
                            // starts. The select-boxer cases further down read them back with
                            // BoxingSceneParam.Get("BoxingSelectBoxer").
                            sceneParam.sceneType = SceneType.QuickPlay;
                            sceneManager.SetSceneParams("BoxingSelectBoxer", sceneParam);

                            // Plays "blackIn" on the "black" UI element. The callback loads the
                            // scene only when it reports OnF and ignores every other state, so the
                            // level change waits for that state instead of starting at once.
                            BoxingUIEpic.RunUICommand(
                                "black",
                                "blackIn",
                                delegate(UICommandState state)
                                {
                                    switch (state)
                                    {
                                        case UICommandState.OnF:

                                            //Execute boxing scene.
                                            sceneManager.LoadLevelAsync("BoxingLoading", "BoxingSelectBoxer", Commander.GetInstance());
                                            break;
                                    }
                                }
                            );
                            
                            isActionHandled = true;

                            // play_first is set right after the first logged play, so later quick
                            // plays skip MainMenu_Play_First for as long as the flag stays true.
                            if (!FlurryLoggerUtils.GetInstance().play_first)
                            {
                                FlurryLogger.MainMenu_Play_First();
                                FlurryLoggerUtils.GetInstance().play_first = true;
                            }
                            
                            FlurryLogger.QuickFight_Enter();
                    
                            break;

                        case "btn_mm_profile":

                            BoxingBoxerSceneParam sceneParam2 = new BoxingBoxerSceneParam();
                            // Profile and Gym load the same BoxingBoxer scene, and the stored
                            // sceneType tells them apart.
                            sceneParam2.sceneType = SceneType.Profile;
                            sceneManager.SetSceneParams("BoxingBoxer", sceneParam2);
                            
                            BoxingUIEpic.RunUICommand(
                                "black",
                                "blackIn",
                                delegate(UICommandState state)
                                {
                                    switch (state)
                                    {
                                        case UICommandState.OnF:
                                            
                                            sceneManager.LoadLevelAsync("BoxingLoading", "BoxingBoxer", Commander.GetInstance());
                                            break;
                                    }
                                }
                            );
                            
                            isActionHandled = true;
                            
                           FlurryLogger.Profile_Enter();
                            break;

                        case "btn_mm_gym":
                            // gymOnce is set before the gym parameters are stored and the fade
                            // starts; the Profile route leaves it untouched.
                            BoxingPref.GetInstance().gymOnce = true;
                            BoxingBoxerSceneParam sceneParam3 = new BoxingBoxerSceneParam();
                            sceneParam3.sceneType = SceneType.Gym;
                            sceneManager.SetSceneParams("BoxingBoxer", sceneParam3);
                            
                            BoxingUIEpic.RunUICommand(
                                "black",
                                "blackIn",
                                delegate(UICommandState state)
                                {
                                    switch (state)
                                    {
                                        case UICommandState.OnF:
                                            
                                            sceneManager.LoadLevelAsync("BoxingLoading", "BoxingBoxer", Commander.GetInstance());
                                            break;
                                    }
                                }
                            );
                            
                            isActionHandled = true;
                            
                            FlurryLogger.Gym_Enter();
                            break;
                    }
                }
                break;
            
            case "arrows01_career":
            case "arrows02_career":
                // Arrow names without the inv_ prefix pass true and their inv_ mirrors pass false.
                // The same split is used below for scenes, round count, round time and help pages.
                Execute(new CareerNext(true));
                isActionHandled = true;
                break;
            
            case "inv_arrows03_career":
            case "inv_arrows04_career":
                Execute(new CareerNext(false));
                isActionHandled = true;
                break;
            
            case "career_next":
                // Starts play from the career map through the CareerPlay command.
                Execute(new CareerPlay());
               
                isActionHandled = true;
                break;

            case "btn_ss_next":
                
                // Looks up the scene at the gallery's current index. A locked scene posts a
                // LockedSceneEvent and the screen does not change. An unlocked scene, or a null
                // item, moves on to quick-play boxer selection.
                SceneAdapter adapter = GameObjectPool.GetInstance().FindComponent<SceneAdapter>("Scene");
                
                UIGallery gallery = GameObjectPool.GetInstance().FindComponent<UIGallery>("scene_uigallery");
                
                Scene mc = adapter.GetItem(gallery.currentIndex);
                
                if (mc != null && mc.Locked)
                {
                    SceneLocked(mc);
                    
                    isActionHandled = true;
                }
                else
                {
                    // Quick-play boxer selection replaces the scene selection screen through
                    // Usurp.
                    Usurp(BoxingUIEpic.CharacterName.SelectBoxerQuickPlay);
                    isActionHandled = true;
                }
                break;

            case "btn11selectring":
                // The ring back button runs the same SelectSceneBack command that the back key
                // uses when SelectScene is the potentate.
                Execute(new SelectSceneBack());
                isActionHandled = true;
                break;

            case "inv_arrows03r":
            case "inv_arrows04r":
                Execute(new SelectSceneNext(false));
                isActionHandled = true;
                break;

            case "arrows01r":
            case "arrows02r":
                Execute(new SelectSceneNext(true));
                isActionHandled = true;
                break;

            case "arrows11":
            case "arrows11bg":
                Execute(new RoundCountNext(true));
                isActionHandled = true;
                break;

            case "inv_arrows12":
            case "inv_arrows12bg":
                Execute(new RoundCountNext(false));
                isActionHandled = true;
                break;

            case "arrows13":
            case "arrows13bg":
                Execute(new RoundTimeNext(true));
                isActionHandled = true;
                break;

            case "inv_arrows14":
            case "inv_arrows14bg":
                Execute(new RoundTimeNext(false));
                isActionHandled = true;
                break;

            case "btn11selectboxer":
                
                // The scene type stored when the select-boxer scene was opened decides where back
                // goes. QuickPlay pops the panel with Suppress. Every other type runs
                // SelectSceneBack, and Career and CareerLoop raise showCareer before that.
                BoxingSelectBoxerParam sceneParam4 = BoxingSceneParam.Get("BoxingSelectBoxer") as BoxingSelectBoxerParam;
                
                if (sceneParam4.sceneType == SceneType.QuickPlay)
                {
                    Suppress();
                }
                else
                {
                    if (sceneParam4.sceneType == SceneType.Career || sceneParam4.sceneType == SceneType.CareerLoop)
                    {
                        // showCareer is set before SelectSceneBack runs, so it is already true
                        // when the command executes.
                        BoxingMem.GetInstance().showCareer = true;
                    }
                    
                    Execute(new SelectSceneBack());
                }
                isActionHandled = true;

                break;

            case "fight01":
                
                // Both selectors are checked before any energy is spent. A locked boxer on either
                // side shows the lock notice and returns at once, so no energy is taken and no
                // fight starts. If both are locked, only player 1's notice appears.
                UIPlayerSelector r1 = GameObjectPool.GetInstance().FindComponent<UIPlayerSelector>("UIPlayer1");
                UIPlayerSelector r2 = GameObjectPool.GetInstance().FindComponent<UIPlayerSelector>("UIPlayer2");
                if (r1.Current().boxer.Locked)
                {
                    SelectBoxerNext.BoxerLocked(r1.Current());

                    return true;
                }
                if (r2.Current().boxer.Locked)
                {
                    SelectBoxerNext.BoxerLocked(r2.Current());

                    return true;
                }

                // DecreaseEnergy reports whether energy could be spent. On success the fight
                // command runs and UPDATE is posted. On failure NOT is posted, and OnEnergyEvent
                // turns it into the energy panel with the source "Auto".
                if (BoxingPref.DecreaseEnergy())
                {
                    Execute(new SelectBoxerNext());
                    EventManager.GetInstance().Post<EnergyEvent>(new EnergyEvent(EnergyEvent.UPDATE));
                    
                    #region Flurry.

                    // playedOnce lets this Tutorial_Complete call fire once. playedCount grows on
                    // every start that energy paid for.
                    if (!BoxingPref.GetInstance().playedOnce)
                    {
                        BoxingPref.GetInstance().playedOnce = true;
                        FlurryLogger.Tutorial_Complete(25);
                    }
                    BoxingPref.GetInstance().playedCount++;
                    #endregion Flurry.
                }
                else
                {
                    // No fight command runs on this path; the posted NOT is the only result of the
                    // tap.
                    EventManager.GetInstance().Post<EnergyEvent>(new EnergyEvent(EnergyEvent.NOT));
                }
                isActionHandled = true;
                break;

            case "inv_arrows03":
            case "inv_arrows04":
                // Player 1 uses arrows01 to 04 and player 2 uses arrows05 to 08. The inv_ names
                // step left and the others step right.
                Execute(new Player1Left());
                isActionHandled = true;
                break;

            case "arrows01":
            case "arrows02":
                Execute(new Player1Right());
                isActionHandled = true;
                break;

            case "inv_arrows07":
            case "inv_arrows08":
                Execute(new Player2Left());
                isActionHandled = true;
                break;

            case "arrows05":
            case "arrows06":
                Execute(new Player2Right());
                isActionHandled = true;
                break;

            case "lock01":
                // The int passed to BoxerLocked is the side, 1 or 2, matching the lock01 and
                // lock02 names.
                Execute(new BoxerLocked(1));
                isActionHandled = true;
                break;

            case "lock02":
                Execute(new BoxerLocked(2));
                isActionHandled = true;
                break;

            case "showRank":
                // The rank view replaces the current screen through Usurp, and btn11rank pops it
                // again with Suppress.
                Usurp(BoxingUIEpic.CharacterName.SelectBoxerRank);
                isActionHandled = true;
                break;

            case "btn11rank":
                Suppress();
                isActionHandled = true;
                break;

            case "btn11ranknext":
                Execute(new SelectBoxerRankBack());
                break;

            case "btn_rn_next":
                Execute(new SelectBoxerRankNext(uiEvent));
                break;

            case "btn_rn_restart":
                // Restarting rebuilds the career. A CareerManager wraps the stored career and
                // Reset runs on it. The manager's career is then assigned back into the
                // parameters, and those are stored again before the switch to the career boxer
                // screen, so that screen reads the reset state.
                BoxingSelectBoxerParam restartParam = BoxingSceneParam.Get("BoxingSelectBoxer") as BoxingSelectBoxerParam;
                CareerManager careerManager = new CareerManager(restartParam.career);
                careerManager.Reset();
                restartParam.career = careerManager.career;
                SceneManager.GetInstance().SetSceneParams("BoxingSelectBoxer", restartParam);
                Usurp(BoxingUIEpic.CharacterName.SelectBoxerCareer);
                break;

            case "btn_careerdone":
            case "close_careerdone":
                // Both the button and the close control of the career-done panel simply retire it.
                Retire(BoxingUIEpic.CharacterName.CareerDone);
                break;

            case "btn11finalstats":
                // The final-stats back button runs the same FinalStatsBack command as the back key
                // on SelectBoxerFinalStats.
                Execute(new FinalStatsBack());
                isActionHandled = true;
                break;

            case "fight02":

                // The same energy gate as fight01, without the boxer lock checks. The NOT and
                // UPDATE events take the same routes.
                if (BoxingPref.DecreaseEnergy())
                {
                    Execute(new FinalStatsFightAgain());
                    EventManager.GetInstance().Post<EnergyEvent>(new EnergyEvent(EnergyEvent.UPDATE));
                    
                    #region Flurry.

                    if (!BoxingPref.GetInstance().playedOnce)
                    {
                        BoxingPref.GetInstance().playedOnce = true;
                        FlurryLogger.Tutorial_Complete(25);
                    }
                    BoxingPref.GetInstance().playedCount++;
                    #endregion Flurry.
                }
                else
                {
                    EventManager.GetInstance().Post<EnergyEvent>(new EnergyEvent(EnergyEvent.NOT));
                }
                isActionHandled = true;
                break;

            case "btn_newmatch":
                // A new match goes straight to quick-play boxer selection, the same screen that
                // btn_ss_next reaches.
                Usurp(BoxingUIEpic.CharacterName.SelectBoxerQuickPlay);
                isActionHandled = true;
                break;

            #region Options.

            case "btn_options":
                // Options replaces the screen through Usurp and is left with Suppress from
                // btn11options.
                Usurp(BoxingUIEpic.CharacterName.Options);
                isActionHandled = true;
                break;

            case "btn11options":
                Suppress();
                isActionHandled = true;
                break;

            #endregion Options.

            case "btn_credits":
                Assist(BoxingUIEpic.CharacterName.Credits);
                isActionHandled = true;
                break;
            
            case "close_credits":
                Retire(BoxingUIEpic.CharacterName.Credits);
                isActionHandled = true;
                break;

            case "btn21":
            case "frame01":
            case "money01":
                // The plus button, frame and icon of each counter open its store. BuyCurrency
                // posts an event with the "PlusButton" source instead of opening the store
                // directly, so the request passes through OnCurrencyEvent like every other store
                // request.
                BuyCurrency(BoxingUIHandler.Currency.Bucks);
                isActionHandled = true;
                break;

            case "btn22":
            case "frame02":
            case "coin01":
                BuyCurrency(BoxingUIHandler.Currency.Coins);
                isActionHandled = true;
                break;

            case "btn_buycurrency":
                // The tapped element carries a UICurrency component that holds the pack, and Buy
                // decides what to do from the pack's type.
                Buy(uiEvent);
                isActionHandled = true;
                break;
            
            #region Gym.

            case "training03":
            case "frame63":
                // Each exercise has two tap targets. Each one runs BoxerTraining with its exercise
                // type and logs a fixed exercise label.
                Execute(new BoxerTraining(GymExercise.ExerciseType.ReflexBag));
                
                isActionHandled = true;
                
                FlurryLogger.GymGame_Play("SpeedBa");
                break;

            case "training01":
            case "frame61":
                Execute(new BoxerTraining(GymExercise.ExerciseType.Sandbag));
                
                isActionHandled = true;
                
                FlurryLogger.GymGame_Play("HeavyBag");
                break;

            case "training02":
            case "frame62":
                Execute(new BoxerTraining(GymExercise.ExerciseType.Squat));
                
                isActionHandled = true;
                
                FlurryLogger.GymGame_Play("DeepSquat");
                break;
            
            case "btn11gym":
            case "btn11profile":
                // Back from the gym and from the profile runs the same BoxerBack command, as the
                // back key does for BoxerProfile and BoxerGym.
                Execute(new BoxerBack());
                            
                isActionHandled = true;
                break;
            
            #endregion Gym.

            #region Profile.
            
            case "pr_next":
                // pr_next leaves the profile like the back buttons and also logs a tutorial
                // completion.
                Execute(new BoxerBack());
                isActionHandled = true;
                
                FlurryLogger.Tutorial_Complete(24);
                
                break;

            case "arrows2":
                Execute(new ProfileLast());
                isActionHandled = true;
                break;

            case "inv_arrows3":
                Execute(new ProfileNext());
                isActionHandled = true;
                break;

            case "beltframe01":
                Execute(new ProfileChoose(14));
                isActionHandled = true;
                break;

            case "addexp01":
            case "addexp02":
            case "addexp03":
            case "addexp04":
            case "addexp05":
                // The element name itself is passed, so the command can tell the five add buttons
                // apart.
                Execute(new BoxerPaymentTraining(uiName));
                isActionHandled = true;
                break;
            
            #endregion Profile.

            #region Skill.
            
            case "skill01":
            case "frame50":
                // Skill and RagePunch swap with each other: opening one retires the other first.
                // The first-slot path passes 1 as the Assist info, and the second-slot path passes
                // 2.
                Retire(BoxingUIEpic.CharacterName.Skill);
                Assist(BoxingUIEpic.CharacterName.RagePunch);
                isActionHandled = true;
                break;
            
            case "ragepunch01":
            case "frame51":
            case "ragepunch01_add":
                Retire(BoxingUIEpic.CharacterName.RagePunch);
                Assist(BoxingUIEpic.CharacterName.Skill, 1);
                isActionHandled = true;
                break;
            
            case "ragepunch02":
            case "frame52":
            case "ragepunch02_add":
            case "ragepunch02_lock":
                // While skillLocked is set, the second slot opens the unlock offer over the
                // current panel instead of swapping to the skill panel.
                if (BoxingPref.GetInstance().skillLocked)
                {
                    Assist(BoxingUIEpic.CharacterName.SkillLocked);
                }
                else
                {
                    Retire(BoxingUIEpic.CharacterName.RagePunch);
                    Assist(BoxingUIEpic.CharacterName.Skill, 2);
                }
                
                isActionHandled = true;
                break;
            
            case "close_skill":
                Retire(BoxingUIEpic.CharacterName.Skill);
                isActionHandled = true;
                break;

            case "close_punch":
                Retire(BoxingUIEpic.CharacterName.RagePunch);
                isActionHandled = true;
                break;

            case "btn_skilllocked":
                // Compares GetCurrency(1) with the unlock price. On success the offer closes, the
                // price is taken, the slot is unlocked and the skill panel opens on slot 2,
                // matching the unlocked path above. On a shortage a NotEnough StoreEvent tagged
                // "Bucks" and "SkillLocked" is posted; OnStoreEvent turns it into a bucks
                // CurrencyEvent, and Show opens the bucks store.
                if (BoxingStore.GetInstance().GetCurrency(1) >= GlobalHelper.UnlockSkillSlotBucks)
                {
                    Retire(BoxingUIEpic.CharacterName.SkillLocked);
                    BoxingStore.GetInstance().DecreaseCurrency(1, (int)GlobalHelper.UnlockSkillSlotBucks);
                    // skillLocked is cleared before the panel swap, so a later tap on the second
                    // slot goes straight to the skill panel.
                    BoxingPref.GetInstance().skillLocked = false;

                    Retire(BoxingUIEpic.CharacterName.RagePunch);
                    Assist(BoxingUIEpic.CharacterName.Skill, 2);
                    
                    SoundManager.GetInstance().PlayEffect("fx_purchased");
                    
                    #region Flurry.
                    
                    // The spend is logged with the same price that was taken and the tag
                    // "SkillLocked".
                    FlurryLoggerUtils.GetInstance().Consume("Bucks", (int)GlobalHelper.UnlockSkillSlotBucks, "SkillLocked");
                    #endregion Flurry.
                }
                else
                {
                    //Display not enough bucks.
                    StoreEvent storeEvent = new StoreEvent();
                    storeEvent.storeEventType = StoreEventType.NotEnough;
                    storeEvent.value = "Bucks";
                    storeEvent.pid = "SkillLocked";
                    EventManager.GetInstance().Post<StoreEvent>(storeEvent);
                }
                
                isActionHandled = true;
                break;

            case "close_skilllocked":
                Retire(BoxingUIEpic.CharacterName.SkillLocked);
                isActionHandled = true;
                break;

            #endregion Skill.
            
            #region Gym pause.
            
            case "btn_gym_pp_continue":
                Suppress();
                // Leaving the gym pause hides the platform feature view as well as changing the
                // panel.
                Platform.HideFeatureview();
                isActionHandled = true;
                break;

            case "btn_gym_pp_home":
                Execute(new GymHome());
                Platform.HideFeatureview();
                isActionHandled = true;
                break;
            
            #endregion Gym pause.
            
            #region Gym.

            case "pause_gym":
            case "pause_bg_gym":
                // Both pause targets open GymPause through Usurp, as the back key does while an
                // exercise runs.
                Usurp(BoxingUIEpic.CharacterName.GymPause);
                isActionHandled = true;
                break;

            case "btn_gym_next":
                // The first tap on next in the gym shows the notification guide once and does not
                // advance. tutorialNotification is set at that point, so later taps run GymNext.
                if (!BoxingPref.GetInstance().tutorialNotification)
                {
                    BoxingPref.GetInstance().tutorialNotification = true;
                    Assist(BoxingUIEpic.CharacterName.NotificationGuide);
                }
                else
                {
                    Execute(new GymNext());
                }

                isActionHandled = true;
                break;

            case "bg103gym":
            case "bg104gym":
                // The music and sound toggles use the same commands in the gym and in a fight;
                // each toggle has two tap targets.
                Execute(new PlayingPauseMusic());
                isActionHandled = true;
                break;

            case "bg101gym":
            case "bg102gym":
                Execute(new PlayingPauseSound());
                isActionHandled = true;
                break;

            case "help_gym":
                // The guide opened here is the one Update closes when the back key finds
                // gymtutorialpanel active.
                Assist(BoxingUIEpic.CharacterName.GymPauseGuide);
                break;

            #endregion Gym.

            #region Gym notification.

            case "close_notificationguide":
                Retire(BoxingUIEpic.CharacterName.NotificationGuide);
                isActionHandled = true;
				
				#region Flurry.
                FlurryLogger.Notification("Gym_Off");
				#endregion Flurry.
				
                break;

            case "btn_notificationguide":
                // Accepting runs NotificationShow(true) before the guide is retired. Declining
                // only retires it, and each choice logs its own label.
                Execute(new NotificationShow(true));
                Retire(BoxingUIEpic.CharacterName.NotificationGuide);
                isActionHandled = true;
				
				#region Flurry.
                FlurryLogger.Notification("Gym_On");
				#endregion Flurry.
				
                break;

            #endregion Gym notification.

            #region Playing.

            case "pause_playing":
            case "pause_bg":
                // Pausing needs a running _TimerGame, a non-zero time scale and tutorialPlaying
                // set, the same test the back key uses in Update. When it passes, the code posts
                // GamePause, runs PlayingPause and PlayingFight(false, true), then shows the
                // feature view at Platform.LAND_BOTTOM. When it fails, the tap is still marked
                // handled but nothing happens.
                if (GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame") != null && GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame").isRunning &&
                    Time.timeScale != 0 && BoxingPref.GetInstance().tutorialPlaying)
                {
                    GameEvent.Post(GameEvent.GameEventType.GamePause);
                    Execute(new PlayingPause(true, true));
                    
                    Execute(new PlayingFight(false, true));
                    
                    Platform.ShowFeatureviewRect(Platform.LAND_BOTTOM);
                }
                isActionHandled = true;
                break;
            
            case "btn_continue_playing":
                // Continue, home and restart each run their command and then hide the feature view
                // that the pause showed.
                Execute(new PlayingContinue());
                Platform.HideFeatureview();
                isActionHandled = true;
                break;

            case "btn_home_playing":
                Execute(new PlayingHome());
                Platform.HideFeatureview();
                isActionHandled = true;
                break;

            case "btn_restart_playing":
                Execute(new PlayingRestart());
                Platform.HideFeatureview();
                isActionHandled = true;
                break;

            case "bg103playing":
            case "bg104playing":
                Execute(new PlayingPauseMusic());
                isActionHandled = true;
                break;

            case "bg101playing":
            case "bg102playing":
                Execute(new PlayingPauseSound());
                isActionHandled = true;
                break;

            #endregion Playing.

            #region Continent.

            case "arrows2continent":
                // Continent paging uses ContinentLast and ContinentNext, one button each, with no
                // grouped labels.
                Execute(new ContinentLast());
                isActionHandled = true;
                break;

            case "inv_arrows3continent":
                Execute(new ContinentNext());
                isActionHandled = true;
                break;

            #endregion Continent.

            #region Boxer.

            case "flag01":
                Execute(new ChooseNation());
                isActionHandled = true;
                break;

            case "nameframe100":
                #region Flurry.
                // The tutorial start is logged before ChooseName runs.
                FlurryLogger.Tutorial_start(19);
                #endregion Flurry.
                
                Execute(new ChooseName());
                isActionHandled = true;
                break;

            case "next02":
                // The name label must be non-empty. With an empty name the tap is still reported
                // as handled, but no command runs and nothing is logged.
                if (!string.IsNullOrEmpty(GameObjectPool.GetInstance().FindComponent<UILabel>("name10").text))
                {
                    Execute(new InitPlayerInfoDone());
                    
                    #region Flurry.
                    FlurryLogger.Tutorial_Complete(19);
                    #endregion Flurry.
                }
                isActionHandled = true;
                break;

            case "nation_next":
                // null is passed here, whereas the back key on the flag panel passes the player's
                // stored nation.
                Execute(new NewNation(null));
                isActionHandled = true;
                
                #region Flurry.
                FlurryLogger.Tutorial_Complete(18);
                #endregion Flurry.
                
                break;

            #endregion Boxer.

            #region Rate.

            case "rate01":
            case "rateframe01":
                // Rating opens only when MainMenu or BoxerChoose is the potentate; elsewhere the
                // tap is still reported as handled.
                if (BoxingUIEpic.GetInstance().potentate != null)
                {
                    if (BoxingUIEpic.GetInstance().potentate.Name.Equals(BoxingUIEpic.CharacterName.MainMenu) ||
                        BoxingUIEpic.GetInstance().potentate.Name.Equals(BoxingUIEpic.CharacterName.BoxerChoose))
                    {
                        Execute(new Rate());
                    }
                }

                isActionHandled = true;
                break;

            #endregion Rate.

            #region More games.

            case "btn_moregames":
                Execute(new MoreGames());
                isActionHandled = true;
                break;
            
            #endregion More games.

            #region Help.

            case "btn_help":
                Assist(BoxingUIEpic.CharacterName.Help);
                isActionHandled = true;
                break;
            
            case "close_help":
                Retire(BoxingUIEpic.CharacterName.Help);
                isActionHandled = true;
                break;

            case "arrows01_help":
            case "arrows02_help":
                // Help paging follows the arrow convention: true for arrows01 and 02, false for
                // their inv_ mirrors.
                Execute(new HelpNext(true));
                isActionHandled = true;
                break;

            case "inv_arrows03_help":
            case "inv_arrows04_help":
                Execute(new HelpNext(false));
                isActionHandled = true;
                break;

            #endregion Help.

            #region Tutorial gift.

            case "close_tutorialgift":
                Execute(new TutorialGiftShow(false));
                isActionHandled = true;
                break;

            case "btn_tutorialgift":
                // The gift panel is hidden before the reward command runs. Update repeats this
                // pair when the back key meets an active gift button.
                Execute(new TutorialGiftShow(false));
                Execute(new TutorialReward(uiEvent));
                
                #region Flurry.
                FlurryLogger.Tutorial_Complete(17);
                #endregion Flurry.
                
                isActionHandled = true;
                break;

            #endregion Tutorial gift.

            #region Career map

            case "btn11careermap":
                // Back from the career map pops it with Suppress.
                Suppress();
                isActionHandled = true;
                break;

            #endregion Career map
            
            #region Daily bonus

            case "btn_mm_dailybonus":
                Assist(BoxingUIEpic.CharacterName.DailyBonus);
                isActionHandled = true;
                break;

            case "closeDailyBonus":
                // closeDailyBonus uses the constructor without an element or a day, unlike the
                // reward_day cases.
                Execute(new DailyBonusReward());
                isActionHandled = true;
                break;

            case "close_dailybonus":
                Retire(BoxingUIEpic.CharacterName.DailyBonus);
                isActionHandled = true;
                break;

            case "reward_day1":
                // Day buttons pass a zero-based index: reward_day1 gives 0 and reward_day7 gives
                // 6.
                Execute(new DailyBonusReward(uiEvent, 0));
                isActionHandled = true;
                break;

            case "reward_day2":
                Execute(new DailyBonusReward(uiEvent, 1));
                isActionHandled = true;
                break;

            case "reward_day3":
                Execute(new DailyBonusReward(uiEvent, 2));
                isActionHandled = true;
                break;

            case "reward_day4":
                Execute(new DailyBonusReward(uiEvent, 3));
                isActionHandled = true;
                break;

            case "reward_day5":
                Execute(new DailyBonusReward(uiEvent, 4));
                isActionHandled = true;
                break;

            case "reward_day6":
                Execute(new DailyBonusReward(uiEvent, 5));
                isActionHandled = true;
                break;

            case "reward_day7":
                Execute(new DailyBonusReward(uiEvent, 6));
                isActionHandled = true;
                break;

            #endregion Daily bonus
            
            #region Boxing bucks
            case "btn11bucks":
                Suppress();
                isActionHandled = true;
                break;
            #endregion Boxing bucks
            
            #region Gem shop.
            case "btn12":
                // The shop replaces the screen through Usurp, and btn11ss pops it with Suppress.
                Usurp(BoxingUIEpic.CharacterName.Shop);
                isActionHandled = true;
                break;
            #endregion Gem shop.
            
            #region Ring shop.
            case "btn11ss":
                Suppress();
                isActionHandled = true;
                break;
            
            case "btn_rings":
                Execute(new ShopRings());
                isActionHandled = true;
                break;
            
            case "btn_special":
                Execute(new ShopSpecials());
                isActionHandled = true;
                break;

            case "btn_videoreward":
            case "close_videoreward":
                // The video reward panel's button and its close control both just retire it.
                Retire(BoxingUIEpic.CharacterName.VideoReward);
                break;
            #endregion Ring shop.

            #region Energy.
            case "btn_energy":
            case "energy01":
            case "frame03":
                // The energy panel opens only below the cap. With energyCurrent 5 and energyMax 5,
                // nothing happens.
                int count = BoxingPref.GetInstance().energyCurrent;
                int max = BoxingPref.GetInstance().energyMax;
                if (count < max)
                {
                    Assist(BoxingUIEpic.CharacterName.Energy);
                    
                    #region Flurry.
                    FlurryLogger.Energy_Open("PlusButton");
                    #endregion Flurry.
                }
                break;

            case "close_energy":
                Retire(BoxingUIEpic.CharacterName.Energy);
                
                // The energy guide appears at most once. It needs notifications off, a guide not
                // yet shown and energy at 0. energyOpened is set before the guide opens, so later
                // closes skip it.
                if (!BoxingPref.GetInstance().energyOn && 
                    !BoxingPref.GetInstance().energyOpened && 
                    BoxingPref.GetInstance().energyCurrent == 0)
                {
                    BoxingPref.GetInstance().energyOpened = true;
                    
                    Assist(BoxingUIEpic.CharacterName.EnergyGuide);
                }
                break;

            case "btn_energybuy":
                // The refill reads and debits bucks through BoxingSqlite, while the skill unlock
                // above goes through BoxingStore. The refill sets energy straight to energyMax,
                // whatever the current value, and posts UPDATE.
                if (BoxingSqlite.GetInstance().GetBucks() >= (int)GlobalHelper.RefillEnergyBucks)
                {
                    BoxingSqlite.GetInstance().DecreaseBucks((int)GlobalHelper.RefillEnergyBucks);
                    BoxingPref.GetInstance().energyCurrent = BoxingPref.GetInstance().energyMax;
                    SoundManager.GetInstance().PlayEffect("fx_purchased");
                    
                    EventManager.GetInstance().Post<EnergyEvent>(new EnergyEvent(EnergyEvent.UPDATE));
                    
                    // The energy panel is retired on both paths, after a refill here and before
                    // the shortage event below.
                    Retire(BoxingUIEpic.CharacterName.Energy);
                    
                    #region Flurry.
                    FlurryLoggerUtils.GetInstance().Consume("Bucks", (int)GlobalHelper.RefillEnergyBucks, "Energy");
                    #endregion Flurry.
                }
                else
                {
                    // On a shortage a bucks CurrencyEvent tagged "Energy" is posted directly, so
                    // OnStoreEvent and its buyType update are not involved.
                    Retire(BoxingUIEpic.CharacterName.Energy);
                    //Display not enough bucks.
                    CurrencyEvent cE = new CurrencyEvent();
                    cE.currency = Currency.Bucks;
                    cE.value = "Energy";
                    
                    EventManager.GetInstance().Post<CurrencyEvent>(cE);
                }
                break;

            #endregion Energy.

            #region Energy notification.

            case "btn_energynotificationguide":
                Retire(BoxingUIEpic.CharacterName.EnergyGuide);
                // Setting energyOn here makes close_energy skip the guide on later closes.
                BoxingPref.GetInstance().energyOn = true;
                break;

            case "close_energynotificationguide":
                Retire(BoxingUIEpic.CharacterName.EnergyGuide);
                break;
            #endregion Energy notification.
        }
        
        return isActionHandled;
    }
    
    #region Press back key to pause or Hide advertisement or Exit game.
    
	/// <summary>
	/// Handles the back key as one else-if chain, so the first matching case wins and only that
	/// case runs for an accepted press. Time.realtimeSinceStartup ignores the time scale, so the
	/// 0.6 s debounce also works while the game is paused at scale 0.
	/// </summary>
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Presses within 0.6 realtime seconds of the last accepted one are dropped. With
            // backKeyTime at 10.0, a press at 10.4 gives 0.4 and is ignored, and a press at 10.7
            // gives 0.7 and is taken.
            if (Time.realtimeSinceStartup - backKeyTime > 0.6f)
            {
                // The time is recorded before any case runs, so even a press that ends in the
                // do-nothing tutorial case restarts the 0.6 s window.
                backKeyTime = Time.realtimeSinceStartup;

                if (Platform.IsFullScreenSmallIsShowing())
                {
                    // A full-screen ad that is showing takes priority: the press hides both ad
                    // kinds and does nothing else.
                    Platform.HideAds();
                    
                    Platform.HideExitAds();
                }
                else
                if (Application.loadedLevelName.Equals("BoxingPlaying") && 
                    GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame") != null && 
                    GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame").isRunning && 
                    Time.timeScale != 0 && BoxingPref.GetInstance().tutorialPlaying)
                {
                    // In BoxingPlaying, a running timer with a non-zero time scale pauses the game
                    // the same way pause_playing does.
                    GameEvent.Post(GameEvent.GameEventType.GamePause);
                    Execute(new PlayingPause(true, true));
                    
                    Execute(new PlayingFight(false, true));
                    
                    Platform.ShowFeatureviewRect(Platform.LAND_BOTTOM);
                }
                else
                if (Application.loadedLevelName.Equals("BoxingPlaying") && 
                    GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame") != null && 
                    !GameObjectPool.GetInstance().FindComponent<Timer>("_TimerGame").isRunning && 
                    Mathf.Abs(Time.timeScale) <= 0.01f && BoxingPref.GetInstance().tutorialPlaying)
                {
                    // A stopped timer with the time scale within 0.01 of 0 counts as paused, so
                    // back resumes play and hides the feature view.
                    Execute(new PlayingContinue());
                    Platform.HideFeatureview();
                }
                else
                if (Application.loadedLevelName.Equals("BoxingGym") && 
                    GameObjectPool.GetInstance().Find("gymtutorialpanel").active)
                {
                    // An active gym tutorial panel is closed before the gym pause checks are
                    // reached.
                    Retire(BoxingUIEpic.CharacterName.GymPauseGuide);
                }
                else
                if (Application.loadedLevelName.Equals("BoxingGym") && 
                    GameObjectPool.GetInstance().FindComponent<ExerciseAdapter>("_UI").gymExercise.Enable && 
                    Mathf.Abs(Time.timeScale) >= 0.01f)
                {
                    // In the gym the time scale picks the action: at 0.01 or more the game pauses
                    // into GymPause, and at 0.01 or less the pause is dismissed with Suppress. A
                    // scale of exactly 0.01 matches both tests, and the pause case wins because it
                    // is tested first.
                    GameEvent.Post(GameEvent.GameEventType.GamePause);
                    Usurp(BoxingUIEpic.CharacterName.GymPause);
                }
                else
                if (Application.loadedLevelName.Equals("BoxingGym") && 
                    GameObjectPool.GetInstance().FindComponent<ExerciseAdapter>("_UI").gymExercise.Enable && 
                    Mathf.Abs(Time.timeScale) <= 0.01f)
                {
                    Suppress();
                    Platform.HideFeatureview();
                }
                else
                if (Application.loadedLevelName.Equals("BoxingBoxer") && 
                	GameObjectPool.GetInstance().Find("btn_tutorialgift").active)
                {
                    // Back on an active gift button accepts the gift like btn_tutorialgift,
                    // passing that button's own UIEvent as the reward source.
                    Execute(new TutorialGiftShow(false));
                    Execute(new TutorialReward(GameObjectPool.GetInstance().FindComponent<Jalrinor.UI.UIEvent>("btn_tutorialgift")));
                    
                    #region Flurry.
                    FlurryLogger.Tutorial_Complete(17);
                    #endregion Flurry.
                }
                else
                if (Application.loadedLevelName.Equals("BoxingBoxer") && 
                    GameObjectPool.GetInstance().Find("flagpanel01").active)
                {
                    // Back on the flag panel runs NewNation with the player's stored nation, where
                    // nation_next passes null.
                    Player player = BoxingSqlite.GetInstance().GetPlayer();
                    Nations nation = BoxingSqlite.GetInstance().GetNation(player);
                    Commander.GetInstance().Execute(new NewNation(nation));
                }
                else
                if (BoxingUIEpic.GetInstance().potentate != null && 
                    (BoxingUIEpic.CharacterName.BoxerProfile.Equals(BoxingUIEpic.GetInstance().potentate.Name) && 
                    GameObjectPool.GetInstance().Find("pr_next").active ||
                    BoxingUIEpic.CharacterName.BoxerGym.Equals(BoxingUIEpic.GetInstance().potentate.Name) && 
                     !BoxingPref.GetInstance().tutorialGymMain))
                {
                    //Avoid to press back key in tutorial. Do nothing.
                }
                else
                {
                        // Reached only when no case above matched, including the tutorial guard
                        // that swallows back on BoxerProfile while pr_next is active and on
                        // BoxerGym until tutorialGymMain is set. In that guard && binds tighter
                        // than ||, so each pair forms one alternative.
                        if (BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.GetInstance().potentate.minister != null)
                        {
                            // An open minister on top of the potentate is closed first, so back
                            // dismisses a popup before it leaves a screen.
                            Retire(BoxingUIEpic.GetInstance().potentate.minister.Name);
                        }
                        else
                        if ((Application.loadedLevelName.Equals("BoxingMainMenu") || 
                             Application.loadedLevelName.Equals("BoxingMainMenuLow")) && 
                            BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.CharacterName.MainMenu.Equals(BoxingUIEpic.GetInstance().potentate.Name) && 
                            GameObjectPool.GetInstance().Find("btn_mm_achieve").active)
                        {
                            // The quit dialog opens only in the main menu scenes, with MainMenu in
                            // charge and btn_mm_achieve active.
                            Assist(BoxingUIEpic.CharacterName.QuitGame);
                        }
                        else
                        if (BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.CharacterName.SelectScene.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                        {
                            Execute(new SelectSceneBack());
                        }
                        else
                        if (BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.CharacterName.BoxerProfile.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                        {
                            Execute(new BoxerBack());
                        }
                        else
                        if (BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.CharacterName.BoxerGym.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                        {
                            Execute(new BoxerBack());
                        }
                        else
                        if (BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.CharacterName.SelectBoxerCareer.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                        {
                            // Both career screens raise showCareer before they go back.
                            // SelectBoxerCareer returns through SelectSceneBack, and
                            // SelectBoxerCareerLoop returns through SelectBoxerRankBack.
                            BoxingMem.GetInstance().showCareer = true;
                            Execute(new SelectSceneBack());
                        }
                        else
                        if (BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.CharacterName.SelectBoxerCareerLoop.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                        {
                            BoxingMem.GetInstance().showCareer = true;
                            Execute(new SelectBoxerRankBack());
                        }
                        else
                        if (BoxingUIEpic.GetInstance().potentate != null && 
                            BoxingUIEpic.CharacterName.SelectBoxerFinalStats.Equals(BoxingUIEpic.GetInstance().potentate.Name))
                        {
                            Execute(new FinalStatsBack());
                        }
                        else
                        {
                            // Any other screen pops its current panel with Suppress.
                            Suppress();
                        }
                }
            }
        }
	}
    
    #endregion Press back key to pause or Hide advertisement or Exit game.

    #region Interface.
    
    /// <summary>
    /// Commands go through the Commander singleton. The Type overload hands over a command type
    /// instead of an instance.
    /// </summary>
    private void Execute(AbsCommand command)
    {
        Commander.GetInstance().Execute(command);
    }
    
    private void Execute(Type command)
    {
        Commander.GetInstance().Execute(command);
    }

    /// <summary>
    /// These wrappers forward to the BoxingUIEpic singleton. The overloads that take info pass
    /// extra data, such as a slot number or a RetireType, on to the panel.
    /// </summary>
    private void Assist(string ministerName)
    {
        BoxingUIEpic.GetInstance().Assist(ministerName);
    }

    private void Assist(string ministerName, object info)
    {
        BoxingUIEpic.GetInstance().Assist(ministerName, info);
    }

    private void Retire(string ministerName)
    {
        BoxingUIEpic.GetInstance().Retire(ministerName);
    }

    private void Retire(string ministerName, object info)
    {
        BoxingUIEpic.GetInstance().Retire(ministerName, info);
    }

    private void Usurp(string usurpName)
    {
        BoxingUIEpic.GetInstance().Usurp(usurpName);
    }

    private void Suppress()
    {
        BoxingUIEpic.GetInstance().Suppress();
    }

    private void Suppress(string suppresserName)
    {
        BoxingUIEpic.GetInstance().Suppress(suppresserName);
    }

    #endregion Interface.

    #region Achievement.

    private void OnAchievementEvent(AbsAchievementEvent achievement)
    {
    }

    #endregion Achievement.

    #region Currency.

    /// <summary>
    /// On not enough currency, show the currency store.
    /// </summary>
    /// <param name="storeEvent"></param>
    private void OnStoreEvent(StoreEvent storeEvent)
    {
        // Only NotEnough is acted on. The store value picks the currency, and any other string
        // leaves the default, Bucks. The pid becomes both the event value and
        // FlurryLoggerUtils.buyType, so Show logs it as the open source. Example: value "Coins"
        // with pid "ring3" opens the coins store with the source "ring3".
        switch (storeEvent.storeEventType)
        {
            case StoreEventType.NotEnough:
                
                CurrencyEvent cE = new CurrencyEvent();

                switch (storeEvent.value)
                {
                    case "Bucks":
                        cE.currency = Currency.Bucks;
                        break;

                    case "Coins":
                        cE.currency = Currency.Coins;
                        break;
                }
                cE.value = storeEvent.pid;
                
                // buyType is set before the event is posted, so it already holds this pid while
                // the posted event is handled.
                FlurryLoggerUtils.buyType = storeEvent.pid;
                
                EventManager.GetInstance().Post<CurrencyEvent>(cE);

                break;
        }
    }

    /// <summary>
    /// On buy currency click.
    /// </summary>
    private void BuyCurrency(Currency currency)
    {
        CurrencyEvent currencyEvent = new CurrencyEvent();
        currencyEvent.currency = currency;
        // "PlusButton" is the source that Show logs for taps on the currency counters.
        currencyEvent.value = "PlusButton";
        EventManager.GetInstance().Post<CurrencyEvent>(currencyEvent);
    }

    private void OnCurrencyEvent(CurrencyEvent currencyEvent)
    {
        // Every CurrencyEvent, whether it comes from BuyCurrency, OnStoreEvent, the energy
        // shortage or elsewhere, ends in Show.
        Show(currencyEvent);
    }

    private void OnEnergyEvent(EnergyEvent energyEvent)
    {
        // UPDATE is ignored here. NOT opens the energy panel without the cap check that btn_energy
        // uses, and logs the source "Auto".
        if (EnergyEvent.NOT.Equals(energyEvent.type))
        {
            Assist(BoxingUIEpic.CharacterName.Energy);
            
            #region Flurry.
            FlurryLogger.Energy_Open("Auto");
            #endregion Flurry.
        }
    }

    private void Show(CurrencyEvent currencyEvent)
    {
        // The store is opened with Usurp, the same call used for screens such as Options and
        // CareerMap, rather than Assist. The source tag is logged only when it is non-empty, for
        // example "PlusButton" for counter taps.
        switch (currencyEvent.currency)
        {
            case Currency.Bucks:
                BoxingUIEpic.GetInstance().Usurp(BoxingUIEpic.CharacterName.CurrencyBucks);
                
                if (!string.IsNullOrEmpty(currencyEvent.value))
                {
                    FlurryLogger.Bucks_Open(currencyEvent.value);
                }
                break;

            case Currency.Coins:
                BoxingUIEpic.GetInstance().Usurp(BoxingUIEpic.CharacterName.CurrencyCoins);
                
                if (!string.IsNullOrEmpty(currencyEvent.value))
                {
                    FlurryLogger.Coins_Open(currencyEvent.value);
                }
                break;
        }
    }

    private void Buy(Jalrinor.UI.UIEvent uiEvent)
    {
        // The pack's runtime type picks the branch. A pack of any other type skips both branches,
        // but the Buy store event at the end is still posted.
        object o = uiEvent.GetComponent<UICurrency>().currency;
        if (o is Bucks)
        {
            Bucks bucks = (Bucks)o;
            if (debugPurchase)
            {
                // The local path credits the pack's Count through BoxingSqlite and animates the
                // gain from the tapped element's UIAnchor.
                BoxingSqlite.GetInstance().IncreaseBucks(bucks.Count);
                
                #region Currency anim.
                CurrencyAnim.CurrencyAnimEvent currencyAnimEvent = new CurrencyAnim.CurrencyAnimEvent();
                currencyAnimEvent.anchor = uiEvent.gameObject.GetComponent<UIAnchor>();
                currencyAnimEvent.currency = "Bucks";
                currencyAnimEvent.currencyCount = bucks.Count;
                EventManager.GetInstance().Post<CurrencyAnim.CurrencyAnimEvent>(currencyAnimEvent);
                #endregion Currency anim.
            }
            else
            {
                // The purchase index is the pack's NO shifted by a fixed offset per currency.
                // Bucks add 5, so NO 2 gives 7; coins subtract 1, so NO 2 gives 1.
                Platform.Purchase(bucks.NO + 5);
            }
        }
        else if (o is Coins)
        {
            Coins coins = (Coins)o;
            if (debugPurchase)
            {
                BoxingSqlite.GetInstance().IncreaseCoins(coins.Count);
                
                #region Currency anim.
                CurrencyAnim.CurrencyAnimEvent currencyAnimEvent = new CurrencyAnim.CurrencyAnimEvent();
                currencyAnimEvent.anchor = uiEvent.gameObject.GetComponent<UIAnchor>();
                currencyAnimEvent.currency = "Coins";
                currencyAnimEvent.currencyCount = coins.Count;
                EventManager.GetInstance().Post<CurrencyAnim.CurrencyAnimEvent>(currencyAnimEvent);
                #endregion Currency anim.
            }
            else
            {
                Platform.Purchase(coins.NO - 1);
            }
        }
        
        // Posted right after the purchase request or the local credit, not when a platform
        // purchase completes.
        StoreEvent.Post(StoreEventType.Buy);
    }

    #endregion Currency.

    #region Scene.

    /// <summary>
    /// Hands the locked scene to UIHandlerLockedScene through its LockedSceneEvent; this method
    /// opens no panel itself.
    /// </summary>
    private void SceneLocked(Scene scene)
    {
        UIHandlerLockedScene.LockedSceneEvent lockedSceneEvent = new UIHandlerLockedScene.LockedSceneEvent();
        lockedSceneEvent.scene = scene;
        EventManager.GetInstance().Post<UIHandlerLockedScene.LockedSceneEvent>(lockedSceneEvent);
    }

    #endregion Scene.
}
