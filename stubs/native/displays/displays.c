/* Stand-in for displays.dll, whose SelectChannel shows the channel picker dialog: with no native dialog
 * here the pick is cancelled (-1, empty name). */
#define API __attribute__((visibility("default")))
API int SelectChannel(char *selected, int size)
{
    if (selected && size > 0) selected[0] = 0;
    return -1;
}
