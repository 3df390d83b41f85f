// 대역(stand-in): WPF PresentationFramework, 테스트 프로세스 전용.
// WPF 는 Linux 의 .NET 에서 돌지 않는다. 테스트(net10.0)는 net48 본 프로그램의 데이터 계층을 부르는데,
// 그 메서드들이 App(Application), MainFrameWindow(Window) 와 MessageBox 를 참조하므로 JIT 가 이 형식들을 찾는다.
// 여기에는 데이터 계층과 시작 단계가 참조하는 형식과 멤버만 있다. 테스트 프로세스에는 화면도 응용 프로그램도 없으므로
// Application.Current 는 null 이고, 메시지 상자는 띄울 곳이 없어 그 내용으로 예외를 던진다.
namespace System.Windows
{
    public class Application
    {
        public static Application Current { get { return null; } }
        public WindowCollection Windows { get { return new WindowCollection(); } }
        public void Shutdown() { }
    }

    public class Window { }

    public class WindowCollection
    {
        private readonly Collections.Generic.List<Window> windows = new Collections.Generic.List<Window>();
        public Window this[int index] { get { return windows[index]; } }
    }

    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }
    public enum MessageBoxImage { None = 0, Hand = 16, Error = 16, Stop = 16, Question = 32, Exclamation = 48, Warning = 48, Asterisk = 64, Information = 64 }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            throw new InvalidOperationException("메시지 상자를 띄울 화면이 없습니다: " + messageBoxText);
        }
    }
}
