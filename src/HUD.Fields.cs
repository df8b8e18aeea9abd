/*
 * Holds the heads-up display's shared state: widgets, prefabs and layout values set on the
 * component, timers, cached default sizes, reusable lists and maps, and a handful of properties
 * whose setters push one value onto several widgets at once. A single HUD is created by AddToScene
 * and reached through the static Instance, which the static members check for null before touching
 * it. CrosshairScaleFactor, AreTaskDetailsVisible, IsFishing and NearbyConstructionType each keep
 * a group of widgets in step with one value, and NearbyConstructionType also refreshes campfire
 * fuel buttons and construction shortcuts. ShowMessage either processes a message at once or
 * queues it behind the one on screen, dropping some duplicates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class HUD : CachedMonoBehaviour
{
    private const bool AllowFishCatchingAreaRepositioning = true;

    private const bool AlignQuestSelectorVariants = true;

    private const int AILookingForPlayerState = 2;

    private const int AIAttackingState = 3;

    public static bool ForceShowUnlockedRecipes;

    /// <summary>
    /// Static backing field for AllowPlayerJump, so a value can be stored while Instance is still
    /// null.
    /// </summary>
    private static bool bAllowPlayerJump;

    public UILabel AnomalyOutburstLabel;

    public UILabel AnomalyOutburstWarningLabel;

    public UILabel InventoryWeightLabel;

    public UILabel PlayerHealthLabel;

    public UILabel PlayerSatiationLabel;

    public UILabel PlayerMoraleLabel;

    public UILabel PlayerStaminaLabel;

    public UILabel PlayerVirusLabel;

    public UILabel CraftHeaderLabel;

    public UILabel CampfireFuelHeaderLabel;

    public UILabel ConstructionActionsLabel;

    public UILabel ConstructionHeaderLabel;

    public UILabel MessageLabel;

    public UILabel PauseLabel;

    public UILabel PlasmaAmountLabel;

    public UILabel OutburstCountdownLabel;

    public UILabel TargetHealthBarLabel;

    public UILabel InfoMessageLabel;

    public UISprite InfoMessageBackground;

    public UICollisionControl InfoMessageCollisionControl;

    public UILabel InfoMessageQueueLabel;

    public UISprite InfoMessageQueueLabelBackground;

    public UILabel NightMessageLabel;

    public UISprite NightMessageBackground;

    public UIIndicator NightMessageIndicator;

    public UICustomButton NightMessageButton;

    public UICollisionControl NightMessageIndicatorCollision;

    public UICheckButton StoreButton;

    public UICheckButton SettingsButton;

    public UICustomButton DebugConsoleButton;

    public UICustomButton TimeIndicatorButton;

    public UICustomButton CompassButton;

    public UIWeaponButton FireButton;

    public UICustomButton JumpButton;

    public UICustomButton RunButton;

    public UICustomButton PushOffButton;

    public UICheckButton GlobalTasksButton;

    public UIQuestButton[] QuestButtons;

    public UIThrowableButton[] ThrowableButtons;

    public UIWeaponButton[] WeaponButtons;

    public UICustomProgressBar SelectedWeaponDurabilityProgressBar;

    public UICustomProgressBar TargetHealthBar;

    public UICheckButton CrouchButton;

    public UICheckButton InventoryButton;

    public UISprite Compass;

    public UISprite Crosshair;

    public UISprite Joystick;

    public UISprite JoystickBackground;

    public UISprite HealthIcon;

    public UISprite SatiationIcon;

    public UISprite MoraleIcon;

    public UISprite StaminaIcon;

    public UISprite VirusIcon;

    public UISprite VirusGradeIcon;

    public UISprite CharacteristicsBackground;

    public UISprite MenuButtonsBackground;

    public UIControlsGroup ArtifactIndicatorsGroup;

    public UIControlsGroup CampfireFuelGroup;

    public UIControlsGroup CraftShortcutsGroup;

    public UIControlsGroup DebuffsGroup;

    public UIControlsGroup SlotsGroup;

    public UIInteracitveArea HealthInteractiveArea;

    public UIInteracitveArea SatiationInteractiveArea;

    public UIInteracitveArea MoraleInteractiveArea;

    public UIInteracitveArea StaminaInteractiveArea;

    public UIInteracitveArea VirusInteractiveArea;

    public UICheckButton ActiveTaskCheckButton;

    public UISprite ActiveTaskProgressBackground;

    public UISprite ActiveTaskCompletionIcon;

    public UILabel ActiveTaskProgressLabel;

    public UILabel ActiveTaskTTLLabel;

    public UISprite TaskDetailsBackground;

    public UILabel TaskDetailsDescriptionLabel;

    public UISprite TaskDetailsGradient;

    public UICustomButton TaskDetailsFocusButton;

    public UICustomButton TaskRefuseButton;

    public UICollisionControl TaskDetailsCollisionControl;

    public UIIndicator QuestIndicator;

    public UIIndicator PlaceholderIndicator;

    public UISprite FishCatchingBackground;

    public UISprite FishCatchingArea;

    public UISprite FishCatchingSlider;

    public UITexture FishCatchingTexture;

    public UITexture BlackoutTexture;

    public UITexture TimeIndicatorBackground;

    public UITexture TimeIndicatorArrow;

    public UITexture LeftDamageMark;

    public UITexture RightDamageMark;

    public UILabel SaveIndicatorLabel;

    public UITexture SaveIndicatorTexture;

    public UITexture SaveIndicatorOverlayTexture;

    public UIPanel MainPanel;

    public UIPanel PainPanel;

    public UIPanel BlackoutPanel;

    public UIPanel ConstructionIndicatorsPanel;

    public UIPanel MobIndicatorsPanel;

    public UIPanel ThreeDimensionalLabelsPanel;

    public UIPanel TopMostThreeDimensionalLabelsPanel;

    public Vector2 defaultPopupLabelPos = Vector2.zero;

    public GameObject PopupLabelsParent;

    public Transform RightAnchor;

    public Transform TopLeftAnchor;

    public Transform CharacteristicsTarget;

    public Transform ConstructionMenuTarget;

    public Transform InventoryTarget;

    public Transform MenuTarget;

    public Transform RecipesTarget;

    public Transform WeaponSelectorTarget;

    public AudioSource SpecialSoundsSource;

    public float MinIconsAlpha = 0.6f;

    public float MoveStickRadius = 44f;

    public float MessageTTL = 2f;

    public float NextPopupMessageDelayFactor = 0.55f;

    public GameObject ArtifactIndicatorPrefab;

    public GameObject CampfireFuelButtonPrefab;

    public GameObject CraftShortcutPrefab;

    public GameObject DebuffButtonPrefab;

    public GameObject ConstructionIndicatorPrefab;

    public GameObject MobIndicatorPrefab;

    public GameObject MobKeywordPrefab;

    public GameObject RangedMobIndicatorPrefab;

    public GameObject PopupLabelPrefab;

    public GameObject SlotButtonPrefab;

    public GameObject ThreeDimensionalButtonPrefab;

    public GameObject ThreeDimensionalCraftButtonPrefab;

    public GameObject ThreeDimensionalTopMostButtonPrefab;

    public GameObject ThreeDimensionalClockPrefab;

    public GameObject ThreeDimensionalLabelPrefab;

    public GameObject ThreeDimensionalProgressPrefab;

    public GameObject TopMostThreeDimensionalLabelPrefab;

    public GameObject MusicPlayerPrefab;

    public GameObject PainPrefab;

    public float InvisibleRangedMobsRadiusDelta;

    public float VisibleRangedMobsRadiusDelta;

    public float ArrowIndicatorsRadius;

    public float ArrowIndicatorsXOffset;

    private Vector2 defaultInventoryButtonDynamicTextureSize = Vector2.zero;

    private Vector2 defaultRecipesButtonDynamicTextureSize = Vector2.zero;

    private Vector2 defaultTasksButtonDynamicTextureSize = Vector2.zero;

    private Vector2 defaultTimeIndicatorBackgroundTextureSize = Vector2.zero;

    private Vector2 defaultTimeIndicatorArrowTextureSize = Vector2.zero;

    private Vector2 defaultNightMessageButtonIconSize = Vector2.zero;

    private Vector2 defaultNightMessageButtonIconPos = Vector2.zero;

    private Vector2 defaultHealthIconSize = Vector2.zero;

    private Vector2 defaultMoraleIconSize = Vector2.zero;

    private Vector2 defaultSatiationIconSize = Vector2.zero;

    private Vector2 defaultVirusIconSize = Vector2.zero;

    private Vector2 initialCrosshairPosition = Vector2.zero;

    private Vector2 targetCrosshairPosition = Vector2.zero;

    /// <summary>
    /// Starts at zero; CrosshairScaleFactor multiplies this size, so the crosshair is resized to 0
    /// by 0 if it is never given a real value.
    /// </summary>
    private Vector2 defaultCrosshairSize = Vector2.zero;

    private Vector2 constructionIndicatorsCircleRadius = Vector2.zero;

    public float iPhoneCampfireFuelGroupXPosition;

    public float DefaultConstructionIndicatorWidth;

    public float DefaultConstructionIndicatorHeight;

    public int PrimaryMapCharacteristicsBackgroundWidthDelta;

    public float PrimaryMapDebuffsGroupXDelta;

    public Rect HealthBarArea;

    public Rect JoystickMovementArea;

    public Rect ThrowablesActiveArea;

    public Vector2 ConstructionIndicatorsCenterPoint;

    public Vector2 ConstructionIndicatorsFocalPoint;

    public Vector2 MobIndicatorsCenterPoint;

    public Vector2 MobIndicatorsFocalPoint;

    private string encodedInsufficientAmountColor = string.Empty;

    private string encodedAllIngredientsAddedColor = string.Empty;

    private string encodedNPCColor = string.Empty;

    private string encodedPlayerColor = string.Empty;

    private readonly Type interactiveObjectType = typeof(IInteractiveObject);

    private static readonly Item.Types[] CampfireFuelTypesOrder = new Item.Types[2]
    {
        Item.Types.FIREWOOD,
        Item.Types.WEAPON
    };

    private readonly int[] PrimaryWeaponSlots = new int[2]
    {
        6,
        3
    };

    private float sqrSphereRadius;

    private Rect defaultHealthBarArea;

    private Rect defaultJoystickMovementArea;

    private Rect defaultThrowablesActiveArea;

    private Shader defaultQuestIndicatorTextureShader;

    private float timeTillOutburstInSecondsLimit = -1f;

    private PopupMessageAnimationTypes lastPopupMessageAnimationType;

    private float crosshairScaleFactor;

    private float maxCrosshairDistance;

    private float messageHideTime;

    private float messageShowTime;

    private float fireButtonCooldownTime;

    private float fireButtonCooldownEndTime;

    private float infoMessageClosureTime;

    private float outburstRefreshTime;

    private float plasmaAmountLabelVanishingTime;

    private float playerDeathTime;

    private float mobIndicatorsCircleRadius;

    private float nextArrowIndicatorsUpdateTime;

    private float nextMobIndicatorsUpdateTime;

    private float nextThrowTime;

    private float nextRecipesCheckTime;

    private float taskDetailsClosureTime;

    private float weaponsListHideTime;

    private float weaponsListShowTime;

    private float throwablesListShowTime;

    private float questsListShowTime;

    private float beltItemInfoShowTime;

    private float timeIndicatorShowTime;

    private float healthCharacteristicInfoShowTime;

    private float satiationCharacteristicInfoShowTime;

    private float moraleCharacteristicInfoShowTime;

    private float staminaCharacteristicInfoShowTime;

    private float virusCharacteristicInfoShowTime;

    private float lastPopupMessageTime;

    private float defaultInfoMessageBackgroundHeight;

    private float defaultInfoMessageLabelHeight;

    private float sqrConstructionIndicatorMaxDistance;

    private float sqrConstructionIndicatorMinDistance;

    private float sqrMobIndicatorMaxDistance;

    private float sqrMobIndicatorMinDistance;

    private float saveIndicatorDegrees;

    private float saveIndicatorVanishingTime;

    private float xDefaultNightMessageLabelPosition;

    private float nightMessageTime;

    private float nightObjectMessageEndTime;

    private float fishingSliderStartTime;

    private float fishingSliderTime;

    private float NightMessageIndicatorRadius;

    private float yDefaultActiveTaskCheckButtonArrowSpritePos;

    private float yDefaultQuestButtonVariantsPos;

    private int defaultFishCatchingAreaHeight;

    private int defaultNightMessageLabelWidth;

    private int curPlaceholderIconID = -1;

    private int curQuestIndicatorItemID = -1;

    private int previouslySelectedWeaponIndex;

    private int fishingFailedAttempts;

    private int dialogIndex;

    private int joystickTouchID = -1;

    private int QTERecipeID = -1;

    /// <summary>
    /// Starts true; while it stays true, OnLastPlacedPlaceholderChanged does nothing.
    /// </summary>
    private bool bFirstUpdate = true;

    private bool bBlackout;

    private bool bForbidWindowsOpening;

    private bool bWasPressed;

    private bool bRecalculatePopupMessagesTimings = true;

    private bool bWeaponsListIsBeingShown;

    private bool bThrowablesListIsBeingShown;

    private bool bWasThrowablesListShown;

    private bool bQuestsListIsBeingShown;

    private bool bWasQuestsListShown;

    private bool bBlockNearbyConstructionShortcutsUpdate;

    /// <summary>
    /// Exposed read-only through CanCurrentConstructionBeBuilt.
    /// </summary>
    private bool bConstructionCanBeBuilt;

    /// <summary>
    /// Makes the next NearbyConstructionType assignment run its full refresh even when the type is
    /// unchanged; the setter clears it once that refresh is done.
    /// </summary>
    private bool bForceNearbyConstructionUpdate;

    private bool bFishing;

    private bool bReverseFishingSlider;

    private RecipeData.Types nearbyConstructionType;

    private ConstructionPlaceholderTrigger nearestPlaceholderTrigger;

    private UICustomButton pressedBeltButton;

    private UIDebuffButton enemyAlertNotificator;

    private UIDebuffButton radiationShelterNotificator;

    private UIThrowableButton hilightedThrowableButton;

    private UIQuestButton hilightedQuestButton;

    private CustomInterpolator inventoryButtonInterpolator;

    private CustomInterpolator recipesButtonInterpolator;

    private CustomInterpolator tasksButtonInterpolator;

    private CustomInterpolator crosshairInterpolator;

    private CustomInterpolator timeIndicatorInterpolator;

    private NightMessageModes oldNightMessageMode;

    private NightMessageStates nightMessageState;

    private CrosshairTypes crosshairType;

    private float fCrosshairStretchAnimation;

    private float crosshairChangeTime;

    private CustomInterpolator blackoutFadeInterpolator;

    private CustomInterpolator crosshairPositionInterpolator;

    private CustomInterpolator damageMarksInterpolator;

    private CustomInterpolator healthIconInterpolator;

    private CustomInterpolator satiationIconInterpolator;

    private CustomInterpolator moraleIconInterpolator;

    private CustomInterpolator virusIconInterpolator;

    private CustomInterpolator healthIconSizeInterpolator;

    private CustomInterpolator moraleIconSizeInterpolator;

    private CustomInterpolator satiationIconSizeInterpolator;

    private CustomInterpolator virusIconSizeInterpolator;

    private IEnumerator blackoutRoutine;

    /// <summary>
    /// Read by ActiveTask and by doesActiveTaskRequireFocusButton; when null, the task details show
    /// neither the focus button nor the refuse button.
    /// </summary>
    private QuestTaskData activeTask;

    private bool bReverseHealthInterpolatorMode;

    private bool bReverseSatiationInterpolatorMode;

    private bool bReverseMoraleInterpolatorMode;

    private bool bReverseVirusInterpolatorMode;

    private int hitPoints;

    private float delayedCrosshairAnimationTime;

    private float delayedCrosshairAnimationStretch;

    private AudioManager audioManager;

    private BlueprintsManager bluePrintsManager;

    private Dictionary<int, UIDebuffButton> debuffTypesMap = new Dictionary<int, UIDebuffButton>();

    private Dictionary<Item, UIArtifactIndicatorButton> artifactIndicatorsMap = new Dictionary<Item, UIArtifactIndicatorButton>();

    private HashSet<UIArtifactIndicatorButton> tempArtifactIndicatorsSet = new HashSet<UIArtifactIndicatorButton>();

    private HashSet<Transform> rangedMobsMap = new HashSet<Transform>();

    private Dictionary<Transform, Action> pushOffCallbacksMap = new Dictionary<Transform, Action>();

    private Dictionary<int, int> campfireIngredientsMap = new Dictionary<int, int>();

    private Dictionary<int, int> tempRequirementsMap = new Dictionary<int, int>();

    private BetterList<Item> tempItemsList = new BetterList<Item>();

    private BetterList<ThrowableItem> tempThrowableItemsList = new BetterList<ThrowableItem>();

    private BetterList<QuestTaskData> tempQuestList = new BetterList<QuestTaskData>();

    private BetterList<QuestMessageData> questMessagesList = new BetterList<QuestMessageData>();

    private BetterList<UIArtifactIndicatorButton> artifactIndicators = new BetterList<UIArtifactIndicatorButton>();

    private BetterList<UICraftShortcutButton> craftShortcutButtons = new BetterList<UICraftShortcutButton>();

    private BetterList<UICraftShortcutButton> animatedCraftShortcutButtons = new BetterList<UICraftShortcutButton>();

    private BetterList<UICustomButton> campfireFuelButtons = new BetterList<UICustomButton>();

    private BetterList<UICustomButton> slotButtons = new BetterList<UICustomButton>();

    private BetterList<UIDebuffButton> debuffButtonsList = new BetterList<UIDebuffButton>();

    private BetterList<UIDebuffButton> clickerNotificationsList = new BetterList<UIDebuffButton>();

    private BetterList<Debuffs.BaseDebuff> queuedDebuffsList = new BetterList<Debuffs.BaseDebuff>();

    private BetterList<UIPopupLabel> cachedPopupLabelsList = new BetterList<UIPopupLabel>();

    private BetterList<ThreeDimensionalButton> cachedThreeDimensionalButtons = new BetterList<ThreeDimensionalButton>();

    private BetterList<ThreeDimensionalButton> cachedTopMostThreeDimensionalButtons = new BetterList<ThreeDimensionalButton>();

    private BetterList<ThreeDimensionalButton> cachedThreeDimensionalCraftButtons = new BetterList<ThreeDimensionalButton>();

    private BetterList<ThreeDimensionalClock> cachedThreeDimensionalClocks = new BetterList<ThreeDimensionalClock>();

    private BetterList<ThreeDimensionalLabel> cachedThreeDimensionalLabels = new BetterList<ThreeDimensionalLabel>();

    private BetterList<ThreeDimensionalLabel> cachedTopMostThreeDimensionalLabels = new BetterList<ThreeDimensionalLabel>();

    private BetterList<ThreeDimensionalProgress> cachedThreeDimensionalProgresses = new BetterList<ThreeDimensionalProgress>();

    private BetterList<Delayed3DLabel> delayed3DLabelsList = new BetterList<Delayed3DLabel>();

    private BetterList<UIPain> painCache = new BetterList<UIPain>();

    private BetterList<ConstructionData> constructionsList = new BetterList<ConstructionData>();

    private BetterList<UISprite> constructionIndicatorsList = new BetterList<UISprite>();

    private BetterList<UISprite> mobIndicatorsList = new BetterList<UISprite>();

    private BetterList<RangedMobData> rangedMobIndicatorsList = new BetterList<RangedMobData>();

    private BetterList<UISprite> cachedRangedMobIndicatorsList = new BetterList<UISprite>();

    private BetterList<MessageData> messagesList = new BetterList<MessageData>();

    private BetterList<NearbyMobData> nearbyMobsList = new BetterList<NearbyMobData>();

    private BetterList<PopupMessageData> popupMessagesList = new BetterList<PopupMessageData>();

    private BetterList<DelayedPopupMessageData> delayedPopupMessages = new BetterList<DelayedPopupMessageData>();

    private BetterList<BaseTaskData.OffsetData> offsetsList = new BetterList<BaseTaskData.OffsetData>();

    /// <summary>
    /// Passed to keyword collision synchronization in place of offsetsList whenever the task
    /// details are being hidden.
    /// </summary>
    private BetterList<BaseTaskData.OffsetData> emptyOffsetsList = new BetterList<BaseTaskData.OffsetData>();

    /// <summary>
    /// Passed by ref to UI.SynchronizeKeywordCollisions, so that call can replace the list held in
    /// this field.
    /// </summary>
    private BetterList<MobInfoControl> keywordControlsList = new BetterList<MobInfoControl>();

    private BetterList<QuestTaskData> completedQuestTasksWhichNeedReporting = new BetterList<QuestTaskData>();

    private BetterList<QuestTaskData> questTasksWhichNeedDeliveryStartReporting = new BetterList<QuestTaskData>();

    private BetterList<QuestTaskData> optionalQuestsWhichNeedCompletion = new BetterList<QuestTaskData>();

    private BetterList<UITargetData> targetsList = new BetterList<UITargetData>();

    private BetterList<RecipeData> recipesList = new BetterList<RecipeData>();

    private BetterList<NightMessageObject> nightObjectMessagesQueue = new BetterList<NightMessageObject>();

    private Dictionary<int, WeaponItem> tempWeaponsMap = new Dictionary<int, WeaponItem>();

    private BetterList<WeaponItem> tempWeaponsList = new BetterList<WeaponItem>();

    private BetterList<NearestConstructionData> nearestConstructionsList = new BetterList<NearestConstructionData>();

    private BetterList<QuestTaskData> nonShownQuestTasksList = new BetterList<QuestTaskData>();

    private Queue<IEnumerator> nonStartedCoroutines = new Queue<IEnumerator>();

    private int lastShownCampfireNightMessageDay = -1;

    /// <summary>
    /// Sorts throwables by ascending Priority, lowest first. Example: priorities 1 and 3 give -1,
    /// so the priority-1 item comes first. Equal priorities return 0, so their relative order
    /// depends on the sort algorithm used.
    /// </summary>
    private static int ThrowableItemsComparator(ThrowableItem throwable, ThrowableItem anotherThrowableItem)
    {
        if (throwable.Priority < anotherThrowableItem.Priority)
        {
            return -1;
        }
        if (throwable.Priority > anotherThrowableItem.Priority)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Sorts weapons by descending ID, the reverse of the other comparators here. Example: IDs 5
    /// and 9 give 5 &lt; 9, which returns 1, so the weapon with ID 9 is placed first.
    /// </summary>
    private static int WeaponItemsComparator(WeaponItem weapon, WeaponItem anotherWeapon)
    {
        if (weapon.ID < anotherWeapon.ID)
        {
            return 1;
        }
        if (weapon.ID > anotherWeapon.ID)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Sorts constructions nearest first. Squared distances are non-negative, so comparing them
    /// gives the same order as comparing the distances themselves; 4 against 9 returns -1, and
    /// distance 2 does come before distance 3.
    /// </summary>
    private static int NearestConstructionsComparator(NearestConstructionData data, NearestConstructionData anotherData)
    {
        if (data.SquareDistance < anotherData.SquareDistance)
        {
            return -1;
        }
        if (data.SquareDistance > anotherData.SquareDistance)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Assigned by AddToScene; the static members below check it for null before use.
    /// </summary>
    public static HUD Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// The getter reads the static field only. The setter always stores the value, but it shows or
    /// hides JumpButton only when a HUD exists; a value set earlier is kept, yet the button is not
    /// updated by that assignment.
    /// </summary>
    public static bool AllowPlayerJump
    {
        get
        {
            return HUD.bAllowPlayerJump;
        }
        set
        {
            HUD.bAllowPlayerJump = value;
            if (HUD.Instance != null)
            {
                HUD.Instance.JumpButton.Visible = HUD.bAllowPlayerJump;
            }
        }
    }

    /// <summary>
    /// Resizes the crosshair between its default size, at factor 0, and HUDMaxCrosshairScaleFactor
    /// times that size, at factor 1. The stored value is clamped to the range 0 to 1.
    /// </summary>
    private float CrosshairScaleFactor
    {
        get
        {
            return this.crosshairScaleFactor;
        }
        set
        {
            // The check compares the raw value with the stored, clamped one. Repeated out-of-range
            // assignments such as 2 therefore pass it each time (1 != 2) and redo the same resize.
            if (this.crosshairScaleFactor != value)
            {
                this.crosshairScaleFactor = Mathf.Clamp01(value);
                // Linear scale between 1 and the maximum. Example: factor 0.5 with maximum 3 gives
                // 1 + 0.5 * 2 = 2, so a 32 by 32 default becomes 64 by 64; widths are rounded to
                // whole pixels.
                float scale = 1f + this.crosshairScaleFactor * (GameSettings.S.HUDMaxCrosshairScaleFactor - 1f);
                this.Crosshair.width = Mathf.RoundToInt(this.defaultCrosshairSize.x * scale);
                this.Crosshair.height = Mathf.RoundToInt(this.defaultCrosshairSize.y * scale);
            }
        }
    }

    /// <summary>
    /// A real change records when the switch ends: now plus HUDCrosshairSwitchDuration. Assigning
    /// the current type again leaves crosshairChangeTime as it was.
    /// </summary>
    public CrosshairTypes CrosshairType
    {
        get
        {
            return this.crosshairType;
        }
        set
        {
            if (this.crosshairType != value)
            {
                this.crosshairType = value;
                this.crosshairChangeTime = Time.time + GameSettings.S.HUDCrosshairSwitchDuration;
            }
        }
    }

    /// <summary>
    /// Write-only. Activating or deactivating the whole HUD GameObject also stops or resumes its
    /// Update calls, and deactivation stops the coroutines running on it.
    /// </summary>
    public bool Visible
    {
        set
        {
            CachedGameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Read-only view of activeTask; null when no task is active.
    /// </summary>
    public QuestTaskData ActiveTask
    {
        get
        {
            return activeTask;
        }
    }

    public UITargetData CurrentTarget
    {
        get;
        private set;
    }

    public AudioManager AudioManager
    {
        get
        {
            return audioManager;
        }
    }

    public bool CanCurrentConstructionBeBuilt
    {
        get
        {
            return bConstructionCanBeBuilt;
        }
    }

    /// <summary>
    /// The getter reports only the background's visibility. The setter shows or hides the
    /// background, description, gradient and collision control together. When showing, it shows at
    /// most one of the two buttons: refuse for any non-primary task, and focus only for a primary
    /// task that has something to point at.
    /// </summary>
    private bool AreTaskDetailsVisible
    {
        get
        {
            return this.TaskDetailsBackground.Visible;
        }
        set
        {
            this.TaskDetailsBackground.Visible = value;
            this.TaskDetailsDescriptionLabel.Visible = value;
            this.TaskDetailsGradient.Visible = value;
            // When value is false, the && below short-circuits and the method is never called, so
            // this stays false and the refuse button is hidden.
            bool bShowTaskRefuseButton = false;
            this.TaskDetailsFocusButton.Visible = (value && this.doesActiveTaskRequireFocusButton(out bShowTaskRefuseButton) && !bShowTaskRefuseButton);
            this.TaskRefuseButton.Visible = (value && bShowTaskRefuseButton);
            this.TaskDetailsCollisionControl.Visible = value;
            // Folds panel depth and label depth into one number, weighting the panel by 1000, and
            // places the result one above the description label. Example: panel depth 2 and label
            // depth 15 give 2000 + 15 + 1 = 2016.
            int popupDepth = this.MainPanel.depth * 1000 + this.TaskDetailsDescriptionLabel.depth + 1;
            BetterList<BaseTaskData.OffsetData> activeList = (!value) ? this.emptyOffsetsList : this.offsetsList;
            // Keyword controls are created or synchronized under the description label's parent
            // GameObject. The chosen offsets list goes in through a local, so if the call replaces
            // that reference, neither field changes.
            UI.SynchronizeKeywordCollisions(TaskDetailsDescriptionLabel.cachedTransform.parent.gameObject, this.MobKeywordPrefab, popupDepth, ref activeList, ref this.keywordControlsList);
        }
    }

    /// <summary>
    /// Write-only. It stores the flag and shows or hides the background, catching area, slider and
    /// texture as one group.
    /// </summary>
    public bool IsFishing
    {
        set
        {
            this.bFishing = value;
            this.FishCatchingBackground.Visible = this.bFishing;
            this.FishCatchingArea.Visible = this.bFishing;
            this.FishCatchingSlider.Visible = this.bFishing;
            this.FishCatchingTexture.Visible = this.bFishing;
        }
    }

    /// <summary>
    /// Decides whether the active task has a target the HUD can point at. The checks run in this
    /// order: a map waypoint, forbidden indication, a completed but undelivered task with a
    /// completion zone, a reach-zone target, then item-related types. The out flag tells the caller
    /// to offer refusal instead of focus.
    /// </summary>
    private bool doesActiveTaskRequireFocusButton(out bool bShowTaskRefuseButton)
    {
        // Cleared first, so a null task returns false with no refuse button.
        bShowTaskRefuseButton = false;
        if (this.activeTask == null)
        {
            return false;
        }
        // Set before any later return, so for every non-null task the refuse flag depends only on
        // IsPrimaryQuest, whatever this method returns.
        bShowTaskRefuseButton = !this.activeTask.IsPrimaryQuest;
        // Checked before IsIndicationForbidden, so a task with a waypoint gets true even when
        // indication is forbidden.
        if (MapIconObject.DoesQuestHaveAWaypoint(this.activeTask.ID))
        {
            return true;
        }
        if (this.activeTask.IsIndicationForbidden)
        {
            return false;
        }
        // A negative CompletionZoneID skips this case. A completed, undelivered task with a zone
        // is decided only by whether that zone exists and never reaches the type checks below.
        if (this.activeTask.CompletionZoneID >= 0 && this.activeTask.State == BaseTaskData.States.COMPLETED && !this.activeTask.IsDelivered)
        {
            return QuestZoneTrigger.GetZone(this.activeTask.CompletionZoneID) != null;
        }
        // Reach-zone tasks need their target zone to be present in QuestZoneTrigger.
        if (this.activeTask.Type == TaskTypes.REACH_ZONE)
        {
            QuestZoneTrigger zone = QuestZoneTrigger.GetZone(this.activeTask.TargetID);
            if (this.activeTask.IsIndicationForbidden || zone == null)
            {
                return false;
            }
            return true;
        }
        // For these five types, a recipe found for TargetID is enough. Otherwise each type has its
        // own fallback, and LEARN_RECIPE has none, so it ends at false.
        if (this.activeTask.Type == TaskTypes.BLOW_ITEM || this.activeTask.Type == TaskTypes.DESTROY || this.activeTask.Type == TaskTypes.LEARN_RECIPE || this.activeTask.Type == TaskTypes.SLEEP || this.activeTask.Type == TaskTypes.USE_ITEM)
        {
            RecipeData recipeData = RecipesManager.S.FindRecipe(this.activeTask.TargetID, null);
            if (recipeData != null)
            {
                return true;
            }
            // Without a recipe, a destroy task succeeds whenever any markered item exists at all;
            // the count is not compared with the task's target.
            if (this.activeTask.Type == TaskTypes.DESTROY)
            {
                return SpawnRandomizerServer.MarkeredItems.size > 0;
            }
            if (this.activeTask.Type == TaskTypes.BLOW_ITEM || this.activeTask.Type == TaskTypes.USE_ITEM || this.activeTask.Type == TaskTypes.SLEEP)
            {
                // The target item is looked up among shop items first, then among artifact
                // descriptions; it may still be null.
                int iItemID = this.activeTask.TargetID;
                Item itemByID = ShopsManager.S.GetAnyShopItem(iItemID);
                if (itemByID == null)
                {
                    itemByID = ArtifactsDescriptions.S.GetItemByID(iItemID);
                }
                // A sleep task on a sanctuary item succeeds if any sanctuary's ItemID matches. If
                // none matches, control falls through to the placeholder search below and does not
                // stop here.
                if (this.activeTask.Type == TaskTypes.SLEEP && itemByID != null && itemByID.Type == Item.Types.SANCTUARY)
                {
                    foreach (Sanctuary sanctuary in Sanctuary.AllSanctuaries)
                    {
                        if (sanctuary.ItemID == iItemID)
                        {
                            return true;
                        }
                    }
                }
                else if (itemByID != null && itemByID.Type == Item.Types.SIMPLE_CONSTRUCTION)
                {
                    // Counts only constructions with a positive ActivationTime that are not yet
                    // activated and carry the target ItemID.
                    foreach (SimpleConstruction construction in SimpleConstruction.AllSimpleConstructions)
                    {
                        if (construction.ActivationTime > 0.0 && !construction.IsActivated && construction.ItemID == iItemID)
                        {
                            return true;
                        }
                    }
                }
                // Reached by every blow, use and sleep case that has not returned yet, including
                // when no item was found. Any construction placeholder whose recipe produces the
                // target item counts.
                for (int i = 0; i < ConstructionPlaceholderTrigger.AllPlaceholders.Count; i++)
                {
                    ConstructionPlaceholder placeholder = ConstructionPlaceholderTrigger.AllPlaceholders[i].Placeholder;
                    recipeData = RecipesManager.S[placeholder.RecipeID];
                    if (recipeData.ResultingItemID == iItemID)
                    {
                        return true;
                    }
                }
            }
        }
        // Reached by other task types, by LEARN_RECIPE without a recipe, and by searches that
        // found nothing.
        return false;
    }

    /// <summary>
    /// Loads the HUD from the UI/Global/HUD resource under the first UI camera's GameObject and
    /// stores it as Instance. UICamera.list must hold at least one camera when this runs.
    /// </summary>
    public static void AddToScene()
    {
        HUD.Instance = UI.AddUIObject<HUD>(UICamera.list[0].CachedGameObject, "UI/Global/HUD");
    }

    /// <summary>
    /// Does nothing until the HUD exists and has finished its first update. It then moves the
    /// scheduled arrow refresh time to now and refreshes the arrow indicators at once.
    /// </summary>
    public static void OnLastPlacedPlaceholderChanged()
    {
        if (HUD.Instance != null && !HUD.Instance.bFirstUpdate)
        {
            HUD.Instance.nextArrowIndicatorsUpdateTime = Time.time;
            HUD.Instance.updateArrowIndicators();
        }
    }

    /// <summary>
    /// The setter runs only on a real change or when bForceNearbyConstructionUpdate is set.
    /// Switching to CONSTRUCTION re-reads the nearest placeholder trigger. The refresh always ends
    /// by updating campfire fuel buttons and construction shortcuts, then clearing the force flag.
    /// </summary>
    private RecipeData.Types NearbyConstructionType
    {
        get
        {
            return this.nearbyConstructionType;
        }
        set
        {
            if (this.nearbyConstructionType != value || this.bForceNearbyConstructionUpdate)
            {
                RecipeData.Types previousType = this.nearbyConstructionType;
                this.nearbyConstructionType = value;
                if (this.nearbyConstructionType == RecipeData.Types.CONSTRUCTION)
                {
                    ConstructionPlaceholderTrigger previousTrigger = this.nearestPlaceholderTrigger;
                    this.nearestPlaceholderTrigger = ConstructionPlaceholderTrigger.NearestPlaceholder;
                    // The title popup appears only on a forced update when a placeholder was
                    // already tracked and one is still found.
                    if (this.bForceNearbyConstructionUpdate && previousTrigger != null && this.nearestPlaceholderTrigger != null)
                    {
                        // The placeholder recipe's resulting item is looked up in shops first,
                        // then among artifact descriptions, so its title can be shown.
                        int resultingItemID = this.nearestPlaceholderTrigger.Placeholder.Recipe.ResultingItemID;
                        Item item = ShopsManager.S.GetAnyShopItem(resultingItemID);
                        if (item == null)
                        {
                            item = ArtifactsDescriptions.S.GetItemByID(resultingItemID);
                        }
                        HUD.Instance.ShowPopupMessage(PopupMessageAnimationTypes.FROM_CENTER_TO_PLACEHOLDER_MENU, item.Title, 1f, UIColors.Instance.PlaceholderPopupMessageColor, string.Empty, string.Empty, string.Empty, string.Empty, UIPopupLabel.IconAlignTypes.LEFT, true);
                    }
                }
                // The campfire buttons are refreshed on every change, whichever type is entered or
                // left.
                this.updateCampfireFuelButtons();
                // DEFAULT means nothing is nearby. On that change the shortcuts call receives the
                // type just left, together with false, instead of DEFAULT. Example: leaving
                // CONSTRUCTION passes CONSTRUCTION and false.
                bool bConstructionNearby = this.nearbyConstructionType != RecipeData.Types.DEFAULT;
                this.updateNearbyConstructionShortcuts(bConstructionNearby ? this.nearbyConstructionType : previousType, bConstructionNearby);
                this.bForceNearbyConstructionUpdate = false;
            }
        }
    }

    public bool CanPickItem
    {
        get;
        set;
    }

    public MapLoader CurrentZoneExitTrigger
    {
        get;
        set;
    }

    /// <summary>
    /// When a message is already on screen, the new one is queued unless it counts as a duplicate.
    /// Otherwise processMessage handles it at once, and no duplicate checks are made.
    /// </summary>
    public void ShowMessage(MessageData data, bool bPreventDupes = false)
    {
        if (this.MessageLabel.Visible)
        {
            // Task and subtask sources are always checked against queued messages; other sources
            // are checked only when bPreventDupes is set. Sources are compared with ==.
            if (data.MessageSource is BaseTaskData || data.MessageSource is SubTaskData || bPreventDupes)
            {
                for (int i = 0; i < this.messagesList.size; i++)
                {
                    if (this.messagesList.buffer[i].MessageSource == data.MessageSource)
                    {
                        return;
                    }
                }
            }
            // This check compares localized text with what the label shows now, so a string key is
            // also dropped when its translation is the message currently displayed. Example: a key
            // translating to "Hello" while the label reads "Hello" is not queued.
            if (bPreventDupes && data.MessageSource is string)
            {
                string translatedText = Locale.Instance.Get((string)data.MessageSource);
                if (this.MessageLabel.text.Equals(translatedText))
                {
                    return;
                }
            }
            // Appended at the end, so queued messages keep their arrival order.
            this.messagesList.Add(data);
        }
        else
        {
            // Nothing is on screen, so the message is not queued and no duplicate checks apply.
            this.processMessage(data);
        }
    }
}
