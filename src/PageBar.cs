/*
 * Drives a row or column of page dots: Awake finds the Grid child and its Dot template, PageCount
 * clones or destroys dots to match the page count and centres the grid, and CurrentPage moves the
 * highlight sprite from the old dot to the new one. PageCount does nothing before Awake has found
 * the grid.
 */
using UnityEngine;

public class PageBar : MonoBehaviour
{
    public string ActiveSprit = "Highlight";
    public string DeactiveSprite = "Dark";
    private int _currentPage = 0;
    private GameObject _grid;
    private GameObject _pageDot;
    private int _pageCount = 1;
    void Awake()
    {
        _grid = transform.FindChild("Grid").gameObject;
        _pageDot = _grid.transform.FindChild("Dot").gameObject;

    }

    public int PageCount
    {
        get { return _pageCount; }
        set
        {
            
            // Runs only when the count changes; values of zero or below become one page.
            if(_pageCount != value && _grid != null)
            {
                _pageCount = value;
                if(_pageCount <= 0)
                    _pageCount = 1;
                // Dot 0 is dimmed before the list changes; the CurrentPage call below
                // re-highlights the kept page.
                DeactivePage(0);
                // Surplus dots are removed from the end with DestroyImmediate, so childCount drops
                // at once and the loop ends.
                while(_pageCount < _grid.transform.childCount)
                {
                    GameObject go = _grid.transform.GetChild(_grid.transform.childCount-1).gameObject;
                    DestroyImmediate(go);
                }
                while(_grid.transform.childCount < _pageCount)
                {
                    // New dots are clones of the Dot template, given its local scale.
                    GameObject go = NGUITools.AddChild(_grid, _pageDot);
                    go.transform.localScale = _pageDot.transform.localScale;
                    
                }
                UIGrid grid = _grid.GetComponent(typeof(UIGrid)) as UIGrid;
                grid.Reposition();
                if (grid.arrangement == UIGrid.Arrangement.Horizontal)
                {
                    Vector3 pos = grid.transform.localPosition;
                    // Centres the dots: with cellWidth 40 and 5 pages the grid moves to x = -100;
                    // vertical grids shift up by the same half length.
                    pos.x = -1 * grid.cellWidth * _pageCount / 2;
                    grid.transform.localPosition = pos;
                }
                else
                {
                    Vector3 pos = grid.transform.localPosition;
                    pos.y = 1 * grid.cellHeight * _pageCount / 2;
                    grid.transform.localPosition = pos;
                }
                // The current page is clamped to the last page before it is re-highlighted.
                if(_currentPage > _pageCount -1)
                    _currentPage = _pageCount -1;
                CurrentPage = _currentPage;
            }
            
            
        }
    }

    void DeactivePage(int index)
    {
        GameObject go = _grid.transform.GetChild(index).gameObject;
        UISprite sprite = go.GetComponent(typeof(UISprite)) as UISprite;
        sprite.spriteName = DeactiveSprite;
    }
    void ActivePage(int index)
    {

        GameObject go = _grid.transform.GetChild(index).gameObject;
        UISprite sprite = go.GetComponent(typeof(UISprite)) as UISprite;
        sprite.spriteName = ActiveSprit;
    }
    /// <summary>
    /// Setting dims the old page's dot and highlights the new one; the value must be a valid child
    /// index of the grid.
    /// </summary>
    public int CurrentPage
    {
        get { return _currentPage; }
        set
        {
            DeactivePage(_currentPage);
            _currentPage = value;
            ActivePage(_currentPage);
        }
    }
}
