/*
 * Snaps a horizontal ScrollRect to pages, one per child of uUIGrid. Each page gets a normalized
 * position spread evenly from 0 to 1. While the user is not dragging, Update eases the scroll
 * toward the current target; a finished drag picks the nearest page, and ToLeft, ToRight and
 * SetCurrentPageIndex move the target by index. ResetScroll rebuilds the pages after the grid's
 * children change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
public class UUICenterOnChild : MonoBehaviour, IBeginDragHandler,IEndDragHandler
{
    ScrollRect scrollRect;
    float[] pageArray;
    public float scrollSpeed = 8f;
    float targetPagePosition;
    bool isDrag;
    int pageCount;
    int currentPage;

	List<Transform> items = new List<Transform> ();
    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        InitPageArray();
    }
	public Transform uUIGrid;
    void OnEnable()
    {
    }

    void InitPageArray ()
	{
		foreach (Transform tran in uUIGrid.transform) 
		{
			items.Add (tran);
		}
		pageCount = uUIGrid.childCount;
		pageArray = new float[pageCount];
		{
			for (int i = 0; i < pageCount; i++)
			{
				// With 5 children the positions are 0, 0.25, 0.5, 0.75 and 1; a single child sits
				// at 0.
				pageArray[i] = pageCount > 1 ? 1f / (pageCount - 1) * i : 0f;
			}
		}
    }
    public void ResetScroll(){
		items.Clear ();
		targetPagePosition = 0;
		isDrag = false;
		currentPage = 0;
		InitPageArray ();
	}
    void Update()
    {
        if (!isDrag)
        {
            // Unscaled time keeps the easing running when Time.timeScale is 0; at 60 fps the
            // factor is about 8 × 0.0167 ≈ 0.13 of the remaining distance per frame.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetPagePosition, scrollSpeed * Time.unscaledDeltaTime);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        if (pageArray.Length == 0) return;
        float posX = scrollRect.horizontalNormalizedPosition;
		int index = 0;
		float offset = Mathf.Abs(pageArray[index] - posX);
		for (int i = 1; i < pageArray.Length; i++)
        {
            float offsetTemp = Mathf.Abs(pageArray[i] - posX);
            // Strict comparison keeps the lower index on a tie; pages 0, 0.5, 1 with posX 0.7 give
            // offsets 0.7, 0.2, 0.3, so page 1 wins.
            if (offsetTemp < offset)
            {
                index = i;
                offset = offsetTemp;
            }
        }
        targetPagePosition = pageArray[index];
        currentPage = index;
    }

    public void ToLeft()
    {
        if (currentPage > 0)
        {
            currentPage--;
            targetPagePosition = pageArray[currentPage];
        }
    }

    public void ToRight()
    {
        if (currentPage < pageCount - 1)
        {
            currentPage++;
            targetPagePosition = pageArray[currentPage];
        }
    }

    public int GetCurrentPageIndex()
    {
        return currentPage;
    }

    public void SetCurrentPageIndex(int index)
    {
        if(pageArray == null || index < 0 || pageArray.Length <= index)
        {
            return;
        }
        currentPage = index;

        targetPagePosition = pageArray[currentPage];
    }

    public int GetTotalPages()
    {
        return pageCount;
    }
}
