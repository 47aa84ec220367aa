/*
 * Fills the canvas with slanted rows of icons that drift at a fixed angle, and lets other code
 * pulse, swap and restyle them. Start measures the canvas in world units and works out the icon
 * count per row and the row timing. Update then spawns one row per gap of travel until a stop
 * time, and each row jumps back to its spawn point on the same period. Update eases icon scale
 * toward iconTargetSize, so pops and icon swaps only snap scales or set that target. Only one
 * instance survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundPattern : MonoBehaviour
{
    public static BackgroundPattern instance;

    [SerializeField] private Canvas canvas;

    [SerializeField] private float patternGap, patternMoveSpeed;
    /// <summary>
    /// The angle stays below 90 because SetSpawnRange divides by the sine of (90 - angle), which
    /// reaches zero at 90.
    /// </summary>
    [SerializeField][Range(0f, 89.9f)] private float patternAngle;
    private float spawnRange;

    private RectTransform canvasRect;
    private Vector2 canvasSize, canvasCorner;
    private float refPixelsPerUnit;

    [SerializeField] private GameObject patternContainer, iconRowPrefab, iconPrefab;
    [SerializeField] private float iconLerpSpeed;
    private int rowSize = 0;
    private bool oddRow = false, createdAllRows = false;
    private Vector2 rowDirection, rowMoveDirection;
    private float rowOffset, waitUntilCreateRow, waitUntilMoveRow;

    [SerializeField] private GameObject gradientsMainMenu, gradientsGame;
    public Sprite cookieIconSprite, fireIconSprite, pauseIconSprite;

    private BoxCollider2D canvasCollider;

    private bool canPop = true;

    private List<GameObject> iconList = new List<GameObject>();
    private List<Image> iconImageList = new List<Image>();

    private float timer;
    private Vector3 iconDefaultSize, iconTargetSize;

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // These calls must run in this order: the spawn range needs the canvas size, and the row
        // setup needs both the spawn range and the canvas rect.
        SetUpCanvas();
        SetSpawnRange();
        SetUpRow();
        iconDefaultSize = iconPrefab.transform.localScale;
        iconTargetSize = iconDefaultSize;

        StartCoroutine(StopCreateRow());
    }

    void Update()
    {
        if (!createdAllRows)
        {
            timer += Time.unscaledDeltaTime;

            if (timer >= waitUntilCreateRow)
            {
                CreateRow();
                timer = 0;
            }
        }

        if (patternContainer.transform.childCount > 0)
        {
            foreach (Transform row in patternContainer.transform)
            {
                row.transform.Translate(rowMoveDirection * patternMoveSpeed * Time.unscaledDeltaTime);
            }
            for (int i = 0; i < iconList.Count; i++)
            {
                iconList[i].transform.localScale = Vector3.Lerp(iconList[i].transform.localScale, iconTargetSize, Time.unscaledDeltaTime * iconLerpSpeed);
            }
        }
    }

    /// <summary>
    /// Snaps every icon to the given scale at once, and Update eases them back to the default size.
    /// With canPopWhilePop false, further pops are blocked for one short wait. Pops are also
    /// ignored while an icon swap is running.
    /// </summary>
    public void PatternPop(float scale, bool canPopWhilePop = true)
    {
        if (canPop)
        {
            Vector3 targetScale = new Vector3(scale, scale, 0);
            for (int i = 0; i < iconList.Count; i++)
            {
                iconList[i].transform.localScale = targetScale;
                
            }

            iconTargetSize = iconDefaultSize;

            if (!canPopWhilePop) StartCoroutine(WaitCanPop());
        }
    }

    public IEnumerator PatternPopChangeIcon(Sprite icon, float targetScale)
    {
        canPop = false;

        iconTargetSize = new Vector3(targetScale, targetScale, 0);

        // The wait is the current frame time times iconLerpSpeed, in seconds. For example, 1/60 s
        // times 10 is about 0.17 s, which lets the icons shrink partway before the sprite changes.
        yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime * iconLerpSpeed);

        ChangeIcon(icon);

        iconTargetSize = iconDefaultSize;

        yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime * iconLerpSpeed);

        canPop = true;
    }

    private IEnumerator WaitCanPop()
    {
        canPop = false;

        yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime * iconLerpSpeed);

        canPop = true;
    }

    public void ChangeIcon(Sprite icon)
    {
        foreach (Image iconImage in iconImageList)
        {
            iconImage.sprite = icon;
            // SetNativeSize resizes each Image to the new sprite's pixel dimensions, which can
            // differ between sprites.
            iconImage.SetNativeSize();
        }
    }

    public void UpdateIcon()
    {
        switch (GameLogic.gameState)
        {
            case GameState.MainMenu:
                StartCoroutine(PatternPopChangeIcon(cookieIconSprite, 0.1f));
                break;
            case GameState.GamePlay:
                StartCoroutine(PatternPopChangeIcon(cookieIconSprite, 0.1f));
                break;
            case GameState.GamePlayStreak:
                StartCoroutine(PatternPopChangeIcon(fireIconSprite, 0.1f));
                break;
            case GameState.Pause:
                StartCoroutine(PatternPopChangeIcon(pauseIconSprite, 0.1f));
                break;
        }
    }

    /// <summary>
    /// This fires through the BoxCollider2D that SetUpCanvas sizes to cover the whole canvas.
    /// </summary>
    private void OnMouseDown()
    {
        PatternPop(0.6f);
    }

    private void CreateRow()
    {
        GameObject row = Instantiate(iconRowPrefab, patternContainer.transform);
        row.transform.SetParent(patternContainer.transform);

        for (int x = 0; x < rowSize; x++)
        {
            GameObject icon = Instantiate(iconPrefab, row.transform);
            iconList.Add(icon);
            iconImageList.Add(icon.GetComponent<Image>());

            // Icons are laid out from the canvas's top-left corner, one gap apart along
            // rowDirection with y decreasing, so each row runs down and across the canvas at the
            // pattern angle.
            icon.transform.position = new Vector3(canvasCorner.x + patternGap * x * rowDirection.x, canvasCorner.y - patternGap * x * rowDirection.y);
            // The line above sets only world x and y; this line zeroes the icon's local depth
            // inside the row.
            icon.transform.localPosition = new Vector3(icon.transform.localPosition.x, icon.transform.localPosition.y, 0);

            // Each icon is pushed back against the move direction by rowOffset, so a row starts
            // off the canvas and drifts in.
            icon.transform.Translate(rowMoveDirection * -rowOffset);
        }

        if (oddRow)
        {
            // Every second row shifts half a gap along its length, staggering icons between
            // neighbouring rows.
            row.transform.position = new Vector3(row.transform.position.x + patternGap / 2 * rowDirection.x, row.transform.position.y - patternGap / 2 * rowDirection.y);

            row.transform.localPosition = new Vector3(row.transform.localPosition.x, row.transform.localPosition.y, 0);
        }

        oddRow = !oddRow;
        StartCoroutine(RowMoveCountdown(row));
    }

    private IEnumerator RowMoveCountdown(GameObject row)
    {
        // The row goes back to its spawn position every waitUntilMoveRow seconds and the countdown
        // restarts, so each row loops for as long as the object exists.
        Vector3 originalPos = row.transform.position;
        yield return new WaitForSecondsRealtime(waitUntilMoveRow);
        row.transform.position = originalPos;
        StartCoroutine(RowMoveCountdown(row));
    }

    private IEnumerator StopCreateRow()
    {
        yield return new WaitForSecondsRealtime(waitUntilMoveRow);
        createdAllRows = true;
    }

    public void UpdateGradients()
    {
        switch (GameLogic.gameState)
        {
            case GameState.MainMenu:
                // Only the main menu and plain gameplay switch gradient sets; any other state
                // leaves the current set active.
                gradientsMainMenu.SetActive(true);
                gradientsGame.SetActive(false);
                break;
            case GameState.GamePlay:
                gradientsGame.SetActive(true);
                gradientsMainMenu.SetActive(false);
                break;
        }
    }

    private void SetSpawnRange()
    {
        // At angle 0, width and y are both 0 and height equals the canvas height, so spawnRange is
        // the canvas height. A tilted angle lengthens it through the division by cos and the sine
        // term.
        float width = canvasSize.y * Mathf.Tan(patternAngle * Mathf.Deg2Rad);
        float x = canvasSize.x - width;

        float height = canvasSize.y / Mathf.Sin((90 - patternAngle) * Mathf.Deg2Rad);

        float y = Mathf.Sin(patternAngle * Mathf.Deg2Rad) * x;

        spawnRange = height + y;
    }

    private void SetUpCanvas()
    {
        canvasRect = canvas.GetComponent<RectTransform>();
        refPixelsPerUnit = canvas.GetComponent<CanvasScaler>().referencePixelsPerUnit;

        canvasCollider = GetComponent<BoxCollider2D>();

        // The rect is measured in pixels, and dividing by the scaler's reference pixels per unit
        // gives world units. The corner is the top-left point, (xMin, yMax).
        canvasSize = canvasRect.rect.size / refPixelsPerUnit;
        canvasCorner = new Vector2(canvasRect.rect.xMin / refPixelsPerUnit, canvasRect.rect.yMax / refPixelsPerUnit);

        canvasCollider.size = canvasSize;
    }

    private void SetUpRow()
    {
        // One icon per gap, plus one so both ends are covered. For example, a spawnRange of 10
        // with a gap of 2 gives 6 icons.
        rowSize = Mathf.RoundToInt(spawnRange / patternGap) + 1;

        rowDirection = new Vector2(Mathf.Sin(patternAngle * Mathf.Deg2Rad), Mathf.Cos(patternAngle * Mathf.Deg2Rad));
        rowOffset = canvasRect.rect.size.y / refPixelsPerUnit * Mathf.Sin(patternAngle * Mathf.Deg2Rad) + 1;
        // The move direction (cos, sin) is perpendicular to the actual row step (sin, -cos), so
        // rows slide sideways across their own length.
        rowMoveDirection = new Vector2(Mathf.Cos(patternAngle * Mathf.Deg2Rad), Mathf.Sin(patternAngle * Mathf.Deg2Rad));

        // This is the time a row takes to travel one gap, so consecutive rows sit one gap apart.
        // For example, a gap of 2 at speed 1 spawns a row every 2 s.
        waitUntilCreateRow = patternGap / patternMoveSpeed;
        // This is the time to cover rowOffset plus twice xMax projected onto the move direction.
        // At angle 0, with xMax at 5 units, rowOffset 1 and speed 1, it is 11 s. The same delay
        // also ends row creation in StopCreateRow.
        waitUntilMoveRow = (rowOffset + canvasRect.rect.xMax / refPixelsPerUnit * rowMoveDirection.x * 2) / patternMoveSpeed;
    }
}
