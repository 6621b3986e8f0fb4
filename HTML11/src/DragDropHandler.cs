namespace HTML11
{
    //
    // DragDropHandler
    //
    // A delegate that takes the drag-source and drag-target indexes
    //
    public delegate void DragDropHandler(int sourceIndex, int targetIndex);
}
