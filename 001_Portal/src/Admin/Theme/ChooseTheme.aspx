<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.Theme.ChooseTheme" %>
