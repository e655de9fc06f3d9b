/*
 * DataGrid that recovers from paint-time index errors by rebinding its data and logs other paint
 * failures instead of throwing.
 */
using System;
using System.Windows.Forms;
using MyWebServerNS;

namespace ThirdTrial{
    public class MyDataGrid : DataGrid
    {
        public MyDataGrid()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try{
                base.OnPaint (e);
            }catch(IndexOutOfRangeException exc){
                lock(this){
                    // Binding aBlankData before aData forces the grid to rebuild its rows from the
                    // current data.
                    this.SetDataBinding(ConnInfo.TheInstance.aBlankData, "");
                    this.SetDataBinding(ConnInfo.TheInstance.aData, "");
                    this.Update();
                    ConnInfo.isChanged = false;
                }
                MsgLog.WriteErrLog("Error at DataGrid:OnPaint() : the datagrid tried to paint old status data that doesn't exist anymore.\n"+exc.ToString());
            }catch( Exception exc ){
                // Other failures are only logged; the grid is not rebound.
                MsgLog.WriteErrLog(exc.ToString());
            }
        }
    }
}
