using System;

namespace MiriTo.Shell.Views
{
    using System.Windows.Forms;

    partial class ViewHost
    {
        private System.ComponentModel.IContainer components;
        private MiriTo.UI.ObtenexRadioButton rbUdp;
        private MiriTo.UI.ObtenexRadioButton rbTcpAuto;
        private MiriTo.UI.ObtenexRadioButton rbTcpManual;
        private MiriTo.UI.ObtenexLabel labLocal;
        private MiriTo.UI.ObtenexTypeButton loc1;
        private MiriTo.UI.ObtenexTypeButton loc2;
        private MiriTo.UI.ObtenexTypeButton loc3;
        private MiriTo.UI.ObtenexTypeButton loc4;
        private MiriTo.UI.ObtenexLabel labInfo;
        private MiriTo.UI.ObtenexTypeButton msk4;
        private MiriTo.UI.ObtenexTypeButton msk3;
        private MiriTo.UI.ObtenexTypeButton msk2;
        private MiriTo.UI.ObtenexLabel labMask;
        private MiriTo.UI.ObtenexTypeButton msk1;

        public string ButtonUdpText
        {
            set
            {
                rbUdp.Text = value;
            }
        }

        public string ButtonTcpAutoText
        {
            set
            {
                rbTcpAuto.Text = value;
            }
        }

        public string ButtonTcpManualText
        {
            set
            {
                rbTcpManual.Text = value;
            }
        }

        public bool ButtonUdpPushed
        {
            set
            {
                rbUdp.Pushed = value;
            }

            get
            {
                return rbUdp.Pushed;
            }
        }

        public bool ButtonTcpAutoPushed
        {
            set
            {
                rbTcpAuto.Pushed = value;
            }

            get
            {
                return rbTcpAuto.Pushed;
            }
        }

        public bool ButtonTcpManualPushed
        {
            set
            {
                rbTcpManual.Pushed = value;
            }

            get
            {
                return rbTcpManual.Pushed;
            }
        }

        public string InfoText
        {
            set
            {
                labInfo.Text = value;
            }
        }

        public string LocalIPText
        {
            set
            {
                labLocal.Text = value;
            }
        }

        public string SubnetText
        {
            set
            {
                labMask.Text = value;
            }
        }

        public string LocalIPValue
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    loc1.Text = loc2.Text = loc3.Text = loc4.Text = "-";
                }
                else
                {
                    var tokens = value.Split('.');
                    if (tokens.Length != 4)
                        loc1.Text = loc2.Text = loc3.Text = loc4.Text = "-";
                    else
                    {
                        loc1.Text = tokens[0];
                        loc2.Text = tokens[1];
                        loc3.Text = tokens[2];
                        loc4.Text = tokens[3];
                    }
                }
            }

            get
            {
                return loc1.Text + "." + loc2.Text + "." + loc3.Text + "." + loc4.Text;
            }
        }

        public string SubnetValue
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    msk1.Text = msk2.Text = msk3.Text = msk4.Text = "-";
                }
                else
                {
                    var tokens = value.Split('.');
                    if (tokens.Length != 4)
                        msk1.Text = msk2.Text = msk3.Text = msk4.Text = "-";
                    else
                    {
                        msk1.Text = tokens[0];
                        msk2.Text = tokens[1];
                        msk3.Text = tokens[2];
                        msk4.Text = tokens[3];
                    }
                }
            }

            get
            {
                return msk1.Text + "." + msk2.Text + "." + msk3.Text + "." + msk4.Text;
            }
        }

        public bool ShowIP
        {
            set
            {
                labLocal.Visible = loc1.Visible = loc2.Visible = loc3.Visible = loc4.Visible =
                    labMask.Visible = msk1.Visible = msk2.Visible = msk3.Visible = msk4.Visible = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rbUdp = new MiriTo.UI.ObtenexRadioButton();
            this.rbTcpAuto = new MiriTo.UI.ObtenexRadioButton();
            this.rbTcpManual = new MiriTo.UI.ObtenexRadioButton();
            this.labLocal = new MiriTo.UI.ObtenexLabel();
            this.loc1 = new MiriTo.UI.ObtenexTypeButton();
            this.loc2 = new MiriTo.UI.ObtenexTypeButton();
            this.loc3 = new MiriTo.UI.ObtenexTypeButton();
            this.loc4 = new MiriTo.UI.ObtenexTypeButton();
            this.labInfo = new MiriTo.UI.ObtenexLabel();
            this.msk4 = new MiriTo.UI.ObtenexTypeButton();
            this.msk3 = new MiriTo.UI.ObtenexTypeButton();
            this.msk2 = new MiriTo.UI.ObtenexTypeButton();
            this.labMask = new MiriTo.UI.ObtenexLabel();
            this.msk1 = new MiriTo.UI.ObtenexTypeButton();
            this.SuspendLayout();
            // 
            // rbUdp
            // 
            this.rbUdp.Location = new System.Drawing.Point(25, 58);
            this.rbUdp.Name = "rbUdp";
            this.rbUdp.Pushed = false;
            this.rbUdp.PushedBackColor = System.Drawing.Color.Red;
            this.rbUdp.Size = new System.Drawing.Size(150, 50);
            this.rbUdp.TabIndex = 6;
            this.rbUdp.Text = "rbUdp";
            // 
            // rbTcpAuto
            // 
            this.rbTcpAuto.Location = new System.Drawing.Point(245, 58);
            this.rbTcpAuto.Name = "rbTcpAuto";
            this.rbTcpAuto.Pushed = false;
            this.rbTcpAuto.PushedBackColor = System.Drawing.Color.Red;
            this.rbTcpAuto.Size = new System.Drawing.Size(150, 50);
            this.rbTcpAuto.TabIndex = 7;
            this.rbTcpAuto.Text = "rbTcpAuto";
            // 
            // rbTcpManual
            // 
            this.rbTcpManual.Location = new System.Drawing.Point(465, 58);
            this.rbTcpManual.Name = "rbTcpManual";
            this.rbTcpManual.Pushed = false;
            this.rbTcpManual.PushedBackColor = System.Drawing.Color.Red;
            this.rbTcpManual.Size = new System.Drawing.Size(150, 50);
            this.rbTcpManual.TabIndex = 8;
            this.rbTcpManual.Text = "rbTcpManual";
            // 
            // labLocal
            // 
            this.labLocal.Location = new System.Drawing.Point(25, 150);
            this.labLocal.Name = "labLocal";
            this.labLocal.Size = new System.Drawing.Size(286, 33);
            this.labLocal.Text = "labLocal";
            // 
            // loc1
            // 
            this.loc1.Location = new System.Drawing.Point(317, 133);
            this.loc1.Name = "loc1";
            this.loc1.Size = new System.Drawing.Size(70, 50);
            this.loc1.TabIndex = 10;
            this.loc1.Text = "-";
            // 
            // loc2
            // 
            this.loc2.Location = new System.Drawing.Point(393, 133);
            this.loc2.Name = "loc2";
            this.loc2.Size = new System.Drawing.Size(70, 50);
            this.loc2.TabIndex = 11;
            this.loc2.Text = "-";
            // 
            // loc3
            // 
            this.loc3.Location = new System.Drawing.Point(469, 133);
            this.loc3.Name = "loc3";
            this.loc3.Size = new System.Drawing.Size(70, 50);
            this.loc3.TabIndex = 12;
            this.loc3.Text = "-";
            // 
            // loc4
            // 
            this.loc4.Location = new System.Drawing.Point(545, 133);
            this.loc4.Name = "loc4";
            this.loc4.Size = new System.Drawing.Size(70, 50);
            this.loc4.TabIndex = 13;
            this.loc4.Text = "-";
            // 
            // labInfo
            // 
            this.labInfo.Location = new System.Drawing.Point(25, 269);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new System.Drawing.Size(590, 115);
            this.labInfo.Text = "labInfo";
            // 
            // msk4
            // 
            this.msk4.Location = new System.Drawing.Point(545, 201);
            this.msk4.Name = "msk4";
            this.msk4.Size = new System.Drawing.Size(70, 50);
            this.msk4.TabIndex = 19;
            this.msk4.Text = "-";
            // 
            // msk3
            // 
            this.msk3.Location = new System.Drawing.Point(469, 201);
            this.msk3.Name = "msk3";
            this.msk3.Size = new System.Drawing.Size(70, 50);
            this.msk3.TabIndex = 18;
            this.msk3.Text = "-";
            // 
            // msk2
            // 
            this.msk2.Location = new System.Drawing.Point(393, 201);
            this.msk2.Name = "msk2";
            this.msk2.Size = new System.Drawing.Size(70, 50);
            this.msk2.TabIndex = 17;
            this.msk2.Text = "-";
            // 
            // labMask
            // 
            this.labMask.Location = new System.Drawing.Point(25, 218);
            this.labMask.Name = "labMask";
            this.labMask.Size = new System.Drawing.Size(286, 33);
            this.labMask.Text = "labMask";
            // 
            // msk1
            // 
            this.msk1.Location = new System.Drawing.Point(317, 201);
            this.msk1.Name = "msk1";
            this.msk1.Size = new System.Drawing.Size(70, 50);
            this.msk1.TabIndex = 16;
            this.msk1.Text = "-";
            // 
            // ViewHost
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.msk4);
            this.Controls.Add(this.msk3);
            this.Controls.Add(this.msk2);
            this.Controls.Add(this.labMask);
            this.Controls.Add(this.msk1);
            this.Controls.Add(this.labInfo);
            this.Controls.Add(this.loc4);
            this.Controls.Add(this.loc3);
            this.Controls.Add(this.loc2);
            this.Controls.Add(this.rbTcpAuto);
            this.Controls.Add(this.rbUdp);
            this.Controls.Add(this.rbTcpManual);
            this.Controls.Add(this.labLocal);
            this.Controls.Add(this.loc1);
            this.Name = "ViewHost";
            this.ShowFanIcon = true;
            this.ShowIrIcon = true;
            this.ShowSyringeIcon = true;
            this.Controls.SetChildIndex(this.loc1, 0);
            this.Controls.SetChildIndex(this.labLocal, 0);
            this.Controls.SetChildIndex(this.rbTcpManual, 0);
            this.Controls.SetChildIndex(this.rbUdp, 0);
            this.Controls.SetChildIndex(this.rbTcpAuto, 0);
            this.Controls.SetChildIndex(this.loc2, 0);
            this.Controls.SetChildIndex(this.loc3, 0);
            this.Controls.SetChildIndex(this.loc4, 0);
            this.Controls.SetChildIndex(this.labInfo, 0);
            this.Controls.SetChildIndex(this.msk1, 0);
            this.Controls.SetChildIndex(this.labMask, 0);
            this.Controls.SetChildIndex(this.msk2, 0);
            this.Controls.SetChildIndex(this.msk3, 0);
            this.Controls.SetChildIndex(this.msk4, 0);
            this.ResumeLayout(false);
        }
    }
}
