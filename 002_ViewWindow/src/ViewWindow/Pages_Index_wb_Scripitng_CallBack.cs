using System.Windows.Interop;
using System.Windows;

namespace ChurchManager.ViewWindow
{
    //« ViewWindow/ScriptingHelper/Pages_Index_wb_Scripitng_CallBack »
    //( Daum, 우편번호 API 용도 운영 -( 우편번호 )- )


    //( Daum PostCode ) 에서 실제 사용하는 클래스 Method 의 Interface ( Daum post 를 호출하는 곳에서 실제 사용됨 )
    public interface i_ScriptingHelper_DaumPost_CallBack
    {
        /// <summary>
        /// 결과 선택을 완료한 내용
        /// </summary>
        void activePost(ScriptingHelper_DaumPost_Address _CallBAck_Data);

        /// <summary>
        /// popup 을 닫아야 할때
        /// </summary>
        void activeClose();
    }
}
