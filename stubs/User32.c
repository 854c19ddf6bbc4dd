/* 替代件：User32.dll 在此不存在，FrmNote 的计时器调用的 PtInRect 由此实现，
   构建时编译为输出目录中的 libUser32.so。 */
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;

int PtInRect(const RECT *r, POINT p)
{
    return p.x >= r->left && p.x < r->right && p.y >= r->top && p.y < r->bottom;
}
