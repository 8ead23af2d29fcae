/*
 * Sizes and places two padding sprites just outside the UIRoot base width at Start, so content
 * beyond the design width is covered.
 */
using UnityEngine;

#pragma warning disable 0219

public class LetterBox : MonoBehaviour {

    [SerializeField] private UISprite leftPaddingSprite; // 왼쪽 패딩으로 사용할 스프라이트 
    [SerializeField] private UISprite rightPaddingSprite; // 오른쪽 패딩으로 사용할 스프라이트
    [SerializeField] private float paddingWidth = 100.0f; // 가로 크기

    void Start ()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        Vector3 scale = Vector3.zero;
        scale.x = paddingWidth;
        scale.y = root.activeHeight + 10; // 캐릭터 그림자가 위로 튀어나가는 경우를 대비하여 높이를 넉넉하게 잡아준다
        scale.z = 1;
        leftPaddingSprite.transform.localScale = scale;
        rightPaddingSprite.transform.localScale = scale;

        Vector3 pos = leftPaddingSprite.transform.localPosition;
        // Each bar's centre sits half a bar beyond the base edge: with baseWidth 1280 and width
        // 100, x = ±690, so the bars span 640 to 740 on each side.
        pos.x = (paddingWidth + root.baseWidth) * -0.5f;
        leftPaddingSprite.transform.localPosition = pos;

        pos = rightPaddingSprite.transform.localPosition;
        pos.x = (paddingWidth +root.baseWidth) * 0.5f;
        rightPaddingSprite.transform.localPosition = pos;
    }

    void Update ()
    {
	}
}
