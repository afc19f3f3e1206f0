/* Stand-in for the Windows comctl32 DLL: the image-list drag calls. The drag image can't be drawn
 * on Mono WinForms windows, so the calls keep the drag state (window, shown) only. */
static void *drag_window;
static int drag_shown;

int ImageList_DragEnter(void *window, int x, int y)
{
    drag_window = window;
    drag_shown = 1;
    return 1;
}

int ImageList_DragLeave(void *window)
{
    if (window != drag_window)
        return 0;
    drag_window = 0;
    drag_shown = 0;
    return 1;
}

int ImageList_DragShowNolock(int show)
{
    if (drag_window == 0)
        return 0;
    drag_shown = show != 0;
    return 1;
}
