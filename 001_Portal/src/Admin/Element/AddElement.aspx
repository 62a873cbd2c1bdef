<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.Element.AddElement" %>
