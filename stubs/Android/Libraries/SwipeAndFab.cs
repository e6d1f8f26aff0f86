// Stand-ins of the AndroidSwipeLayout library (list rows that swipe open to show buttons; the buttons are views
// in the row, tapped as any view) and of the Clans.Fab floating action menu (its button is tapped as a view).
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidSwipeLayout
{
    public class SwipeLayout : FrameLayout
    {
        public SwipeLayout(Context context) : base(context) { }
        public SwipeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool IsOpen { get; private set; }
        public void Open() => IsOpen = true;
        public void Close() => IsOpen = false;
        public void Close(bool smooth) => Close();
    }

    namespace Util
    {
        public static class Attributes
        {
            public enum Mode { Single, Multiple }
        }
    }

    namespace Adapters
    {
        /// <summary>Makes each row once (GenerateView) and fills it (FillValues) every time the list shows it.</summary>
        public abstract class BaseSwipeAdapter : BaseAdapter
        {
            public Util.Attributes.Mode Mode { get; set; }
            public abstract int GetSwipeLayoutResourceId(int position);
            public abstract View GenerateView(int position, ViewGroup parent);
            public abstract void FillValues(int position, View convertView);

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var view = convertView ?? GenerateView(position, parent);
                FillValues(position, view);
                return view;
            }

            public void CloseAllItems() { }
        }
    }
}

namespace Clans.Fab
{
    public class FloatingActionMenu : ViewGroup
    {
        public FloatingActionMenu(Context context) : base(context) { }
        public FloatingActionMenu(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool IsOpened { get; private set; }
        public void SetOnMenuButtonClickListener(IOnClickListener listener) => SetOnClickListener(listener);
        public void Open(bool animate) => IsOpened = true;
        public void Close(bool animate) => IsOpened = false;
        public void Toggle(bool animate) => IsOpened = !IsOpened;
        public void ShowMenuButton(bool animate) => Visibility = ViewStates.Visible;
        public void HideMenuButton(bool animate) => Visibility = ViewStates.Gone;
        public void SetClosedOnTouchOutside(bool close) { }
    }

    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string LabelText { get; set; }
    }
}
