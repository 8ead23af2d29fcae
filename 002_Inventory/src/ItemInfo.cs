/// <summary>
/// Holds display and pricing data for one item: its EItemNum id, description, price, sprite name
/// and flags for visibility and for being a spin item. Every member is a plain get/set pair with no
/// validation.
/// </summary>
public class ItemInfo
{
    /// <summary>
    /// Defaults to EItemNum.empty until an id is assigned.
    /// </summary>
    private SolreVel.EItemNum id = SolreVel.EItemNum.empty;

    private string desc = string.Empty;

    private int price;

    /// <summary>
    /// Visible by default, unlike the spin item flag.
    /// </summary>
    private bool isVisible = true;

    private bool isSpinItem;

    private string spriteName = string.Empty;

    public string SpriteName
    {
        get
        {
            return spriteName;
        }
        set
        {
            spriteName = value;
        }
    }

    public bool IsVisible
    {
        get
        {
            return isVisible;
        }
        set
        {
            isVisible = value;
        }
    }

    public string Desc
    {
        get
        {
            return desc;
        }
        set
        {
            desc = value;
        }
    }

    public SolreVel.EItemNum Id
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public bool IsSpinItem
    {
        get
        {
            return isSpinItem;
        }
        set
        {
            isSpinItem = value;
        }
    }

    public int Price
    {
        get
        {
            return price;
        }
        set
        {
            price = value;
        }
    }
}
