/* Stand-in for the three functions of Windows' user32.dll that the add-in's CloseActiveWindow
 * calls, over Xlib. Mono's DllImport("user32.dll") finds it as libuser32.so beside the assemblies.
 * A window handle is an X window id: the foreground window is the topmost viewable top-level
 * window, its text is its WM_NAME, and WM_CLOSE asks it to close with WM_DELETE_WINDOW. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <string.h>

#define WM_CLOSE 0x0010

static Display *display(void)
{
    static Display *dpy;
    if (!dpy)
        dpy = XOpenDisplay(NULL);
    return dpy;
}

void *GetForegroundWindow(void)
{
    Display *dpy = display();
    Window root, parent, *children, found = 0;
    unsigned int count;
    XWindowAttributes attributes;
    if (!dpy || !XQueryTree(dpy, DefaultRootWindow(dpy), &root, &parent, &children, &count))
        return NULL;
    /* XQueryTree lists the children bottom first. */
    while (count-- > 0 && !found)
        if (XGetWindowAttributes(dpy, children[count], &attributes) && attributes.map_state == IsViewable)
            found = children[count];
    if (children)
        XFree(children);
    return (void *)found;
}

int GetWindowText(void *hWnd, char *text, int count)
{
    char *name = NULL;
    int length = 0;
    if (count <= 0 || !display() || !hWnd || !XFetchName(display(), (Window)hWnd, &name) || !name)
        return 0;
    length = (int)strlen(name);
    if (length > count - 1)
        length = count - 1;
    memcpy(text, name, length);
    text[length] = '\0';
    XFree(name);
    return length;
}

void *SendMessage(void *hWnd, unsigned int msg, void *wParam, void *lParam)
{
    Display *dpy = display();
    XEvent event;
    if (msg != WM_CLOSE || !dpy || !hWnd)
        return NULL;
    memset(&event, 0, sizeof event);
    event.xclient.type = ClientMessage;
    event.xclient.window = (Window)hWnd;
    event.xclient.message_type = XInternAtom(dpy, "WM_PROTOCOLS", False);
    event.xclient.format = 32;
    event.xclient.data.l[0] = (long)XInternAtom(dpy, "WM_DELETE_WINDOW", False);
    event.xclient.data.l[1] = CurrentTime;
    XSendEvent(dpy, (Window)hWnd, False, NoEventMask, &event);
    XFlush(dpy);
    return NULL;
}
