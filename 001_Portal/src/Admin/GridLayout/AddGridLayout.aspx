<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.GridLayout.AddGridLayout" %>
