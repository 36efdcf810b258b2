using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace Model
{
    /// <summary>
    /// 텍스트를 스플래시 중앙 하단에 배치하기 위한 사용자 지정 오버레이 텍스트 그리기 클래스입니다.
    /// </summary>
    /// <remarks>
    /// 이 클래스는 측정된 텍스트 경계를 조정하여 텍스트를 가로 중앙, 세로 하단에 배치합니다.
    /// CalcTextBounds를 오버라이드하여 표시 인수(drawing args)에서 이미지 경계선을 가져와 그 아래에 텍스트를 배치합니다.
    /// </remarks>
    public class CenteredOverlayTextPainter : OverlayTextPainter
    {
        /// <summary>
        /// 이미지의 하단 경계선과 텍스트 시작 위치 사이의 픽셀 간격입니다.
        /// </summary>
        /// <value>양의 정수입니다(이미지 아래로 텍스트를 이동하기 위해 기본값 8px).</value>
        public int MarginTop { get; set; } = 8;

        /// <summary>
        /// CenteredOverlayTextPainter의 새 인스턴스를 초기화합니다.
        /// </summary>
        /// <param name="text">그릴 텍스트.</param>
        public CenteredOverlayTextPainter(string text) : base(text) { }

        /// <summary>
        /// OverlayLayeredWindow가 오버레이를 그릴 때 사용할 텍스트 직사각형(bounds)을 계산합니다.
        /// </summary>
        /// <param name="drawArgs">
        /// 오버레이 그리기에 필요한 레이아웃/이미지 정보를 담은 인수.
        /// ImageBounds의 폭을 기준으로 가로 중앙을 결정하고, 이미지 바닥에서 MarginTop만큼 아래에 세로 배치합니다.
        /// </param>
        /// <returns>
        /// 텍스트를 위한 Rectangle(Left/Top/Width/Height).
        /// 구조: x = Left + Width/2 - TextWidth/2; y = Bottom + MarginTop.
        /// </returns>
        /// <remarks>
        /// 내부 계산 절차:
        /// 1) 현재 폰트로 텍스트를 크기 측정(한 줄).
        /// 2) drawArgs.ImageBounds에서 이미지 오른쪽/하단 경계를 조회.
        /// 3) 가로는 이미지 중앙에서 텍스트 폭의 절반을 좌측으로, 세로는 이미지 하단 + MarginTop.
        /// 4) 측정된 폭/높이를 포함한 최종 Rectangle을 반환.
        /// DevExpress 오버레이 파이프라인에서 호출되므로, MarginTop만 바꾸면 간단히 위치를 미세 조정할 수 있습니다.
        /// </remarks>
        protected override Rectangle CalcTextBounds(OverlayLayeredWindowObjectInfoArgs drawArgs)
        {
            // 측정 대상 텍스트 확보(널인 경우 빈 문자열).
            string t = this.Text ?? string.Empty;

            // 읽기 전용 텍스트 그리기용 폰트. 지정되지 않으면 시스템 기본 폰트 사용.
            var f = this.Font ?? SystemFonts.DefaultFont;

            // 일반 패딩 없이 측정하여 정확한 문자열 폭/높이 확보.
            var size = TextRenderer.MeasureText(t, f, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding);

            // ImageBounds comes from the overlay pipeline, so the text follows the splash image
            // wherever it is laid out rather than the window edges.
            Rectangle imageBounds = drawArgs.ImageBounds;

            // 텍스트를 이미지 하단 가운데에 놓기 위한 좌표 계산.
            // - x: 이미지 중앙에서 텍스트 폭의 절반을 빼서 좌측으로 이동.
            // - y: 이미지 하단에서 MarginTop 만큼 아래로 이동.
            int x = imageBounds.Left + imageBounds.Width / 2 - size.Width / 2;
            // Integer halving rounds each term down, so a 101px image with a 40px text gives x =
            // Left + 50 - 20; odd widths can sit one pixel left of true centre.
            int y = imageBounds.Bottom + MarginTop;

            // OverlayLayeredWindow가 그리기 경계로 사용할 직사각형을 반환.
            return new Rectangle(x, y, size.Width, size.Height);
        }
    }
}
